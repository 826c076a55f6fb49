/*
 * Defines the base toy: a named node with a Guid SerialNumber, held by one or more Cubby objects
 * recorded in whoHoldsMe, where the first holder serves as the main route to the parent.
 * Serialization stores the name, holders, lock flag and serial number. A duplication stream leaves
 * out the holders and serial, so a copy starts detached with a fresh Guid. Deletion checks, lock
 * changes and detachment report to the toy's Building. Upward queries walk holder cubbies to find
 * ancestors, paths to the root and the computable that takes this toy as input. Prescribed-child
 * helpers let computable subclasses create tagged children on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Logging;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Schema 2 is the layout Serialize writes: name, holders, lock flag, serial. The deserializing
    /// constructor also accepts schema 0 (serial, name, holders) and schema 1 (serial, name,
    /// holders, lock flag).
    /// </summary>
    [Blur("Toy",2)]
    public class Toy : Thing, IExposeToy<Toy>
    {
        /// <summary>
        /// Backing field for Locked. Deserialization writes it directly, so loading never queues a
        /// LockStateChanged notification.
        /// </summary>
        private bool _locked;

        public string Name { get; set; } = string.Empty;

        #region Constructors



        public Toy()
        {
            SerialNumber = Guid.NewGuid();
        }

        /// <summary>
        /// Set assigns a new Guid, so a copy never shares the source's SerialNumber.
        /// </summary>
        public Toy(Toy source)
        {
            Set(source);
        }

        /// <summary>
        /// One toy can sit in several cubbies. The order matters, because GetParent,
        /// GetFirstHolderOfMe and GetNextThingUpTree use only the first entry.
        /// </summary>
        internal readonly GarsaliaThreadSafeList<Cubby> whoHoldsMe= new GarsaliaThreadSafeList<Cubby>();

        #region Serialization

        protected Toy(BlurSerializer s): base(s)
        {
            var schema = s.GetSavedSchema(typeof(Toy));
            // A duplicate gets a new identity and, further down, skips reading holders, so the
            // copy is not attached where the original was.
            if (s.UserInfo is GarsaliaDuplicationUserInfo)
            {
                SerialNumber =Guid.NewGuid();
            }
            else if (schema<2)
            {
                // Schemas 0 and 1 store the serial number before the name.
                SerialNumber=s.Read<Guid>();
            }
            Name = s.ReadString() ?? string.Empty;

            // This must match Serialize, which writes holders only for non-duplicate streams.
            if (s.UserInfo is not GarsaliaDuplicationUserInfo)
            {
                //readonly field
                whoHoldsMe = s.ReadGarsaliaThreadSafeObjectList<Cubby>();
            }
            
            // The lock flag exists from schema 1 on; schema 0 streams leave the toy unlocked.
            if (schema > 0)
            {
                _locked = s.ReadBool();
            }

            // Schema 2 moved the serial number to the end of the toy's data.
            if (s.UserInfo is not GarsaliaDuplicationUserInfo && schema>1)
            {
                SerialNumber = s.Read<Guid>();
            }
        }

        /// <summary>
        /// The write order must stay in step with the schema 2 read path of the deserializing
        /// constructor, including both duplicate checks.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Name);
            var isDuplicate = s.UserInfo is GarsaliaDuplicationUserInfo;
            if (!isDuplicate)
            {
                s.WriteObjects(whoHoldsMe);
            }
            s.Write(_locked);
            if (!isDuplicate)
            {
                s.Write(SerialNumber);
            }
        }

        /// <summary>
        /// Only the name is copied. Lock state and holders are not, and the serial number is always
        /// fresh.
        /// </summary>
        public virtual void Set(Toy source)
        {
            Name = source.Name;
            SerialNumber =Guid.NewGuid();
        }


        #endregion

        #endregion

        #region Properties

        public Guid SerialNumber { get; set; }

        #endregion

        #region Helpers

        /// <summary>
        /// The implementation in <see cref="Toy"/> blocks deletion of computable outputs and of toys
        /// that are locked via <see cref="Locked"/>. Derived types will override this and perform their own checks.
        /// </summary>
        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
        {
            // When the parent is being deleted, the whole subtree goes, so the lock check is
            // skipped; an output of another computable still blocks.
            if (isParentDeletePending && !(this is ICanBeComputableOutput { MyComputable: not null } output && output.MyComputable != this))    // @request(804667790) make sure data hierarchy delete operations throw a validation error when one of the child toys is a computable output
            {
                return DeleteQueryResultType.Allowed;
            }
            // With a pending parent, control reaches here only for an output whose MyComputable is
            // another object. Such outputs block even whole-subtree deletes. A toy that is its own
            // computable is not treated as an output.
            if (this is ICanBeComputableOutput { MyComputable: not null } comp && comp.MyComputable != this)
            {
                return DeleteQueryResultType.BlockComputableOutput;
            }
            // Example: a locked plain toy gives BlockedToyLocked here, but gets Allowed at the
            // earlier return when its parent is being deleted.
            return Locked ? DeleteQueryResultType.BlockedToyLocked : DeleteQueryResultType.Allowed;
        }

        public bool Locked
        {
            get => _locked;
            set
            {
                // Assigning the same value does nothing, so no duplicate notification is queued.
                if (_locked == value)
                {
                    return;
                }

                _locked = value;

                // A toy with no building changes its flag silently.
                GetBuilding()?.AddNotificationToQueue(new LockStateChanged(this));
            }
        }

        /// <summary>
        /// This should be called by the building when you are attached to a building, or potentially have been handed hierarchy connections to 
        /// cubbies that come from a building.
        /// </summary>
        public virtual void OnToyAttachedToBuilding(Building building)
        {
        }

        /// <summary>
        /// This should be called by the building when your toy is going to be detached from the building.
        /// </summary>
        public virtual void OnToyWillDetachFromBuilding()
        {
        }

        ///<summary>For quick access to the <see cref="Cubby"/> that is sitting in between this Toy and its parent.</summary>
        public GarsaliaThreadSafeList<Cubby> WhoHoldsMe => whoHoldsMe;

        #endregion

        #region Virtuals

        public virtual string DescriptiveName => GetType().Name;

        #endregion

        #region Connectivity Helpers

        /// <summary>
        /// Removes this Toy's Cubby from being a part of any data structure, also detaching any Toys that are children
        /// of the Cubby the full Tree.
        /// </summary>
        public void RemoveAllHoldersOfMe()
        {
            var cubbiesList = whoHoldsMe.ToList(); // copy because we remove from the list
            foreach (var cubbyHolder in cubbiesList)
            {
                var cubbyParent = cubbyHolder.GetParent();
                if (cubbyParent != null)
                {
                    cubbyParent.RemoveChild(cubbyHolder, true);
                }
                // This runs for every holder copied above, including cubbies without a parent.
                DisconnectFromCubby(cubbyHolder, cubbyParent);
            }
        }

        public void DisconnectFromCubby(Cubby cubbyHoldingMe, Thing? cubbyParent, Building? bld = null, bool notify = true, bool detachDescendents = true)
        {
            // If no building is passed, the building of the cubby being left is used.
            bld ??= cubbyHoldingMe.GetBuilding();
            // The toy leaves the building only when this cubby is its last holder. Then the cubby
            // connections of its descendants are removed and the detach hook runs. A toy still
            // held elsewhere stays attached.
            if (cubbyHoldingMe.AmIOnlyHolderOfToy())
            {
                //either way detach our descendants
                if (detachDescendents)
                {
                    bld?.RemoveConnectionsToCubbies(GetAllDescendents(false,true));
                }
                
                
                OnToyWillDetachFromBuilding();
            }
            var removedList = whoHoldsMe.RemoveAndGetCopy(cubbyHoldingMe);
            if (notify)
            {
                // The notify flag controls only the queued notification; the event below is raised
                // either way.
                bld?.AddNotificationToQueue(new ToyDetachedFromCubby(cubbyHoldingMe, cubbyParent, this, removedList));
            }
            bld?.RaiseOnToyDetachedFromCubby(this, cubbyHoldingMe, cubbyParent);
            
        }

        /// <summary>
        /// Only the siblings under the parent of the first holder are checked, ignoring case and
        /// this toy itself. For example, a sibling named "Scan" makes "scan" non-unique. A toy with
        /// no holder or no parent always gets true.
        /// </summary>
        public bool WillNameBeUniqueInFirstHolderLocation(string proposedName)
        {
            var parent = GetFirstHolderOfMe()?.GetParent();
            if (parent is not { }) return true;
            return parent.GetChildren().Select(cub => cub.GetToy()).OfType<Toy>().Where(t => t != null && ReferenceEquals(t, this) == false)
                .All(t => String.Compare(t.Name, proposedName, StringComparison.OrdinalIgnoreCase) != 0);
        }

        public string GetUniqueChildName(string proposedName)
        {
            // Names are lower-cased, so a child "Cloud" blocks the proposal "cloud". The proposal
            // is passed through IncrementName until no child name matches.
            var usedNames =new HashSet<string>(GetDirectChildToys().Select(t => t.Name.ToLower()));
            while (usedNames.Contains(proposedName.ToLower()))
            {
                proposedName = proposedName.IncrementName();
            }
            return proposedName;
        }

        public Cubby? GetFirstHolderOfMe()
        {
            return whoHoldsMe.FirstOrDefault();
        }

        public IList<Cubby> GetCubbiesWhoHoldMe()
        {
            return whoHoldsMe.ToList();
        }

        public override Toy GetToy()
        {
            return this;
        }

        /// <summary>
        /// Only the first holder's parent is reported, even when several cubbies hold this toy.
        /// </summary>
        public override Thing? GetParent()
        {
            return whoHoldsMe.FirstOrDefault()?.GetParent();
        }

        public override IList<Thing> GetWhoHoldsMe()
        {
            // Callers get a new list, so changing it leaves whoHoldsMe alone.
            return new List<Thing>(whoHoldsMe);
        }

        public override Thing? GetNextThingUpTree()
        {
            return whoHoldsMe.FirstOrDefault();
        }

        protected override bool AddDescription(Stack<string> strings)
        {
            // A held toy adds nothing here and leaves the description to its holders. An unheld
            // toy ends the upward walk with its name and a "/" marker.
            if (whoHoldsMe.Any())
            {
                return true;
            }
            strings.Push($"{Name} (No Holders!)");
            strings.Push("/");
            return true;
        }

        /// <summary>
        /// Walks upward to the first computable that lists this toy's cubby as a prescribed input.
        /// rs stops revisits in cyclic holder graphs.
        /// </summary>
        internal override IComputable? GetFirstComputableForWhichIAmAnInputInternal(RecursionSafetyFast rs, Thing previousThing)
        {
            if (rs.HaveBeenHereBefore(this))
            {
                return null;
            }

            // Reached only when arriving from a child cubby while this toy is itself computable.
            // If that cubby's ChildTag is not a prescribed input, the search ends here with null
            // and does not climb further.
            if (previousThing is Cubby cub && this is IComputable compParent)
            {
                foreach (var prescribedChild in compParent.GetPrescribedInputs())
                {
                    if (prescribedChild == cub.ChildTag)
                    {
                        return compParent;
                    }
                }
            }
            else
            {
                // A plain toy, or the starting toy, searches up through each holder in turn and
                // returns the first match.
                foreach (var cubby in WhoHoldsMe)
                {
                    var comp = cubby.GetFirstComputableForWhichIAmAnInputInternal(rs, this);
                    if (comp != null)
                        return comp;
                }
            }
            rs.Pop(this);
            return null;
        }

        internal override void GetPathsToRootInternal(List<List<Cubby>> accumulatedPaths, List<Cubby> currentPath)
        {
            // Each holder starts its own branch of the path. Every holder but the last gets a copy
            // of currentPath, and the last reuses it. With three holders, two copies are made.
            // With no holders, k is -1 and nothing is added.
            var k = WhoHoldsMe.Count -1;
            for (int i = 0; i <= k; i++)
            {
                List<Cubby> path = i < k ? currentPath.ToList() : currentPath;
                WhoHoldsMe[i].GetPathsToRootInternal(accumulatedPaths, path);
            }
        }


        internal override bool IsToyInPathsToRootInternal(Toy toy, RecursionSafetyFast rs)
        {
            // The check for a match comes before the revisit check, so a toy that was already
            // visited is still recognised as the target.
            if (ReferenceEquals(this, toy))
            {
                return true;
            }

            if (rs.HaveBeenHereBefore(this))
            {
                return false;
            }
            foreach (var thing in GetWhoHoldsMe())
            {
                if (thing == null) continue;
                if (thing.IsToyInPathsToRootInternal(toy, rs))
                {
                    return true;
                }
            }
            
            rs.Pop(this);
            return false;
        }


        protected List<T> GetTypesInPathsToRoot<T>() where T:class
        {
            // Filters the ancestor toys by type, for example to collect every ancestor that
            // implements a given interface.
            return GetToysInPathsToRoot().OfType<T>().ToList();
        }

        /// <returns>null if no path to root</returns>
        public HashSet<Toy>? GetToysInPathsToRoot()
        {
            // A RootToy has no ancestors, so it gets an empty set. Any other toy gets its ancestor
            // toys without the RootToy, or null if a holder chain ends in something other than a
            // toy.
            var workingSet = new HashSet<Toy>();
            if (this is RootToy)
            {
                return workingSet;
            }
            return GetToysInPathsToRootInternal(workingSet) ? workingSet : null;
        }

        private bool GetToysInPathsToRootInternal(HashSet<Toy> workingSet)
        {
            foreach (var cubby in WhoHoldsMe)
            {
                var parent = cubby.GetParent();
                // Nested cubbies are skipped until the first non-cubby parent is reached.
                while (parent is Cubby c)
                {
                    parent = c.GetParent();
                }
                if (parent is not Toy tToy)
                {
                    // A holder chain that does not end in a toy, such as one with no parent, means
                    // the whole result is null.
                    return false;
                }
                if (parent is RootToy)
                {
                    continue;
                }

                // Add returns false for a toy already collected, which skips the recursion and
                // ends cycles. Example: a cubby under toy A, with A under the RootToy, yields {A}.
                if (workingSet.Add(tToy) && tToy.GetToysInPathsToRootInternal(workingSet) == false)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region IComputable Helpers
      
        public Cubby GetPrescribedChildOrAdd(PrescribedChild pc)
        {
            // The lookup and the creation run under the same token, so two callers using it cannot
            // both make the child.
            using (new GarsaliaInterlocker(ref _modifyPrescribedChildWithIdToken))
            {
                return GetPrescribedChild(pc) ?? MakePrescribedChild(pc);
            }
        }

        public Toy GetPrescribedChildsToyOrAdd(PrescribedChild pc)
        {
            return GetPrescribedChildOrAdd(pc).Data;
        }

        /// <summary>
        /// The base throws, so any type that creates prescribed children must override this and
        /// GetDefaultNameForPrescribedChild.
        /// </summary>
        public virtual Cubby MakePrescribedChild(PrescribedChild pc)
        {
            throw new InvalidOperationException();
        }

        public virtual string GetDefaultNameForPrescribedChild(PrescribedChild pc)
        {
            throw new InvalidOperationException();
        }

        ///<summary>Helper for making prescribed kids.</summary>
        protected Cubby AddPrescribedChild(Toy t, PrescribedChild pc, bool setComputable = true)
        {
            // Relies on the GetDefaultNameForPrescribedChild override; the base version throws.
            t.Name = GetDefaultNameForPrescribedChild(pc);
            if (t is ICanBeComputableOutput p && setComputable)
            {
                // When setComputable is true and the child is an output, this toy must implement
                // IComputable, or the cast throws.
                p.MyComputable = (IComputable)this;
            }
            var cub = new Cubby(t,pc);
            AddChild(cub,true,true);
            return cub;
        }

        protected Cubby AddEmptyPrescribedCubby(PrescribedChild pc)
        {
            // The cubby carries only the prescription tag; a toy can be placed in it later.
            var cub = new Cubby(pc);
            AddChildWithoutToy(cub,true);
            return cub;
        }
        #endregion

    }
}
