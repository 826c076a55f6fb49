using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using GARSALIA.Core;
using Serializer = GARSALIA.Core.BlurSerializer;
using GARSALIA.Logging;

namespace GARSALIA.Data.Framework
{
	/// <summary>This is the base class for anything that wants to be able to build a new object.
	/// It holds the toy structure, and serializes/deserilizes the toy structure.
	/// </summary>
	[Blur("Building", 2)]
    public abstract class Building : IDisposable, IBlurSerializable
	{
        private RootCubby root;
        public delegate void OnToyDetachedFromCubbyHandler(Toy detachedToy, Cubby detachedCubby, Thing parentOfDetachedCubby);
        public event OnToyDetachedFromCubbyHandler OnToyDetachedFromCubby;

        public delegate void ToyHandler(Toy cleanedToy);
        public event ToyHandler OnToyRenamed;
        public event ToyHandler OnToyCleaned;

        public const char ThingPathDelimeter = '/';

        // otherwise we'll break how we find each thing by its name in a 'path'.
        private const char ThingNameDelimeterReplacement = '-';

        public void RaiseOnToyDetachedFromCubby(Toy detachedToy, Cubby holder, Thing cubbyParent)
        {
            OnToyDetachedFromCubby?.Invoke(detachedToy, holder, cubbyParent);
        }

        public void RaiseOnToyRenamed(Toy renamedToy)
        {
            OnToyRenamed?.Invoke(renamedToy);
        }

        public ComputeEngine ComputeEngine { get; }

        const char ThingNameAugmenter = '*';

        NQueue<BuildingNotification> buildingChangeQueue; // for building changes to the client.

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Building");

        public RootCubby Root
        {
            get
            {
                return root;
            }

            private set
            {
                root = value;
            }
        }

        #region Construction

        protected Building()
        {
            Root = new RootCubby(this); //Make a RootThing for the Root

            ComputeEngine = new ComputeEngine(this);
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(root);
            s.Write(ComputeEngine);
        }

        protected Building(BlurSerializer s)
        {
            // Registered before anything is read, so the hook runs only once the whole object
            // graph is restored and every toy can be reached from Root.
            s.OnDeserializationComplete(() => OnGraphDeserialized(s));
            // Schema 0 streams hold only the root; schema 1 and later also hold the compute
            // engine, in the order Serialize writes them.
            int schema = s.GetSavedSchema(typeof(Building));
            // Must be read first: Serialize writes root before ComputeEngine, and the reads have
            // to follow the same order.
            root = (RootCubby)s.ReadObject();
            if (schema >= 1)
            {
                ComputeEngine = (ComputeEngine)s.ReadObject();
            }
            else
            {
                // oldies but goodies, need to make one from scratch.
                ComputeEngine = new ComputeEngine(this);
            }
        }

        protected virtual void OnGraphDeserialized(BlurSerializer s)
        {
            // attach all the toys to this building.
            Root.Data.OnToyAttachedToBuilding(this);

            // The root toy is attached separately above because this query returns descendants
            // only.
            var toys = Root.GetDescendentToysOfType<Toy>();
            foreach (var toy in toys)
            {
                toy.OnToyAttachedToBuilding(this);
            }
        }

        #endregion 

        #region Misc Public

        /// <summary>Name is not allowed to contain the "/" character. This replaces that character with '-'
        /// It is used for paths. For example, Line has children "Endpoints" and "Endpoints-0".
        /// Finding Endpoints-0 means we need to know which one to choose. 
        /// </summary>
        public static string PurifyName(string nameToPurify)
        {
            if (nameToPurify == null)
            {
                return null;
            }

            // clear out slashes for the path; add < > for the markup system to work.
            var replacedSlashes = nameToPurify.Replace(Building.ThingPathDelimeter, Building.ThingNameDelimeterReplacement).Replace('[', '<').Replace(']', '>');
            // Any run of whitespace becomes one space, e.g. "a\n\tb" becomes "a b", so names stay
            // on one line.
            var tidy = Regex.Replace(replacedSlashes, @"\s+", " "); // remove newlines/tabs/etc
            return tidy;
        }

        /// <summary>This method expects the toyToMakeUnique has been created by something besides
        /// this building, and never exist in the building. It doesn't manipulate them as a pair, rather it just
        /// renames the new thing to make it's name unique and tries to keep the inital name, but possibly decorated.
        /// </summary>
        public static void GiveToyUniqueNameUsingThingAugmenter(Toy toyToMakeUnique, String desiredName)
        {
            // The name is only assigned, never inserted here; uniqueness is checked against the
            // first holder's siblings.
            if (!toyToMakeUnique.WillNameBeUniqueInFirstHolderLocation(desiredName))
            {
                // Generate a new name based on the bad name - we'll try to be successful at this until we can
                // insert the new Thing (if ever), so we don't put the thing in a bad state. 
                Toy toyForLambda;
                string testingName;
                do
                {
                    toyForLambda = toyToMakeUnique;
                    // if it was a bad name, augment it until we find a nice spot.
                    testingName = $"{desiredName}{ThingNameAugmenter}";
                    desiredName = testingName;
                }
                while (!toyForLambda.WillNameBeUniqueInFirstHolderLocation(testingName));
            }

            // name it!
            toyToMakeUnique.Name = desiredName;
        }

        public Toy FindToy(string path)
        {
            var cubby = FindCubby(path);
            return cubby == null ? null : cubby.GetToy();
        }

        public Cubby FindCubby(string path, int index = 0)
        {
            // A null path is treated as empty and resolves to Root.
            var pathElements = (path ?? "").Split(ThingPathDelimeter);
            if (pathElements.Length == 1 && pathElements[0].Equals(""))
            {
                return Root; // empty path for root.
            }

            Cubby curCubby = Root;
            for (int i = 0; i < pathElements.Length; i++)
            {
                var element = pathElements[i];
                // Only the last path element uses the caller's index; every earlier element takes
                // the first matching child.
                curCubby = curCubby.FindChild(element, (i == pathElements.Length - 1) ? index : 0);
                if (curCubby == null)
                {
                    return null;
                }
            }
            return curCubby;
        }

        /// <summary>Counts how many levels the thing sits below the root, used to order things shallowest first.
        /// </summary>
        int NodesFromRoot(Thing toChk, int pos = 1)
        {
            // A thing directly under the root toy counts as depth 1; each parent above it adds
            // one.
            Thing parent = toChk.GetParent();
            if (parent == null || parent is RootToy)
            {
                return pos;
            }
            return NodesFromRoot(parent, pos + 1);
        }

        /// <summary>Makes the changes to the toy structure to delete whatever is passed in</summary>
        public DeletionTracker PrepareToDelete(DeletionTrackerSettings settings, IEnumerable<Thing> thingsToDelete)
        {
            HashSet<Cubby> cubbiesAlreadyProcessed = new HashSet<Cubby>();
            DeletionTracker tracker = new DeletionTracker(this, settings);


            // map out the shallowest items first (paths are shorter): a parent's deletion takes its descendants with it.
            var orderedByLeaves = thingsToDelete.OrderBy(t => NodesFromRoot(t));


            foreach (Thing thing in orderedByLeaves)
            {
                IList<Cubby> cubbiesToCheckForDeletion;
                // we always piggyback our toys that hold us, we never delete them directly (unless we are smashing an output
                // where we select the output of a comp to clear the comp).
                if (thing is Cubby)
                {
                    // for smashing holders with this cubby's toy.
                    if (!settings.deleteAllHoldersIfAnyCubbyRemoved)
                    {
                        // Only this cubby is considered; other holders of the same toy are left
                        // alone.
                        cubbiesToCheckForDeletion = ((Cubby)thing).Yield().ToList();
                    }
                    else
                    {
                        // for destroying a toy.
                        cubbiesToCheckForDeletion = ((Cubby)thing).GetToy().GetCubbiesWhoHoldMe();
                    }
                }
                else
                {
                    cubbiesToCheckForDeletion = ((Toy)thing).GetCubbiesWhoHoldMe();
                }

                // Now consider each Cubby that we've selected for deletion based on the thing in thingsToDelete.
                // Note: We don't actually delete them here, but make the reference change,
                // so the root of this delete won't have any more paths to it.
                foreach (Cubby curCubby in cubbiesToCheckForDeletion)
                {
                    // Cubbies already mapped, either directly or as part of an earlier mapping,
                    // are skipped so none is mapped twice.
                    if (!cubbiesAlreadyProcessed.Contains(curCubby))
                    {
                        DeleteQueryResultType canBeDeleted = curCubby.CanBeDeleted();

                        // can we proceed (or did we manually select an output to smash the output) with deletion?
                        var canDeleteAnyway = false;
                        // An output of a computable is blocked by default; the settings can lift
                        // the block.
                        if (canBeDeleted == DeleteQueryResultType.BlockComputableOutput && !settings.blockDeletionOfIComputableOutputsInInputList)
                        {
                            canDeleteAnyway = true;
                        }

                        // A locked toy is deleted only when the settings force it.
                        if (canBeDeleted == DeleteQueryResultType.BlockedToyLocked && settings.forceDeletionOfLockedToys)
                        {
                            canDeleteAnyway = true;
                        }

                        if (canBeDeleted == DeleteQueryResultType.Allowed || canDeleteAnyway)
                        {
                            HashSet<Cubby> visitedCubbies = tracker.MapDeletion(curCubby);
                            // A cubby is recorded as processed only when mapping visited
                            // something; otherwise a later thing in the list may try it again.
                            if (visitedCubbies.Count > 0)
                            {
                                cubbiesAlreadyProcessed.Add(curCubby);
                                cubbiesAlreadyProcessed.UnionWith(visitedCubbies);
                            }
                        }
                        else
                        {
                            // Blocked cubbies are reported in the tracker rather than thrown, so
                            // the rest of the batch still proceeds.
                            tracker.deletionBlockedResults.Add(new DeletionResultPair(curCubby, false));
                        }
                    }
                }
            }
            return tracker;
        }

        /// <summary>Takes the deletionInstructions from PrepareToDelete and actually deletes the selected toys.</summary>
        public bool PerformDeletion(DeletionTracker deletionInstructions)
        {
            // Dependents are marked dirty before removal, while the cubbies are still in the
            // structure.
            ComputeEngine.MarkDirty(deletionInstructions.thingsToOnThingChanged, false);

            // now delete.
            foreach (DeletedThingInfo deletedItem in deletionInstructions.deletedItems)
            {
                if (deletedItem is DeletedCubbyInfo deletedCubby)
                {
                    // record the old index in the structure
                    Thing currentCubbiessParent = deletedCubby.parent;

                    // The real index is stored because earlier removals in this batch may have
                    // shifted siblings; undo inserts back at this index.
                    deletedCubby.parentChildIndexAtTimeOfActualDeletion =
                        currentCubbiessParent.Children.RemoveAndGetIndex(deletedCubby.removedCubby);

                    if (deletedCubby.parentChildIndexAtTimeOfActualDeletion < 0)
                    {
                        logger.Error($"Performing delete - bad index on: {deletedCubby}");
                    }

                    // The notification must be queued before DetachToy, because it reads the
                    // Cubby-to-parent link.
                    AddNotificationToQueue(new CubbyRemoved(currentCubbiessParent, currentCubbiessParent.GetToy(), deletedCubby.removedCubby));

                    // call this last, after notification is added which needs the Cubby->Parent relationship intact.
                    deletedCubby.removedCubby.DetachToy(true, this);
                }
                else if (deletedItem is DeletedToyInfo deletedToy)
                {
                    // remove reference to all those computables that won't exist anymore
                    ComputeEngine.OnToyDeleted(deletedToy.removedToy);
                }
                else if (deletedItem is SwappedToyInfo swappedToy)
                {
                    // swap in the replacement toy.
                    ReplaceToyKeepingExistingHolders(swappedToy.originalToy, swappedToy.replacementToy, swappedToy.action);
                }
            }

            // This method always returns true.
            return true; // we should always pass.
        }

        /// <summary>This will undo the results of PerformDeletion.</summary>
        public void UndoDeletion(DeletionTracker deletionInstructions)
        {
            // undo deletion, need to do this backwards to re-create structure properly
            List<DeletedThingInfo> backwards = deletionInstructions.deletedItems.ToList();
            // Items are replayed last-first, so parents come back before the children inserted
            // into them.
            backwards.Reverse();

            // Have to pull the list out so we don't re-process anything created on the fly in the loop.
            List<DeletedCubbyInfo> deletedCubbiesInfo = deletionInstructions.deletedItems.OfType<DeletedCubbyInfo>().ToList();

            // first add items back in.
            List<DeletedCubbyInfo> toysThatBecameDeadNowRebuilt = new List<DeletedCubbyInfo>(deletedCubbiesInfo.Count);

            HashSet<Toy> replacedToysNeedingCleanup = new HashSet<Toy>();
            foreach (var deletedItem in backwards)
            {
                deletedItem.PrepForUndo();

                if (deletedItem is DeletedCubbyInfo deletedCubby)
                {
                    // if the parent had died, get it back.
                    Toy toyForDeletedCubby = deletedCubby.removedCubbiesToyGetter.GetToyForDeletedCubby();
                    deletedCubby.removedCubby.Parent = deletedCubby.parent;
                    deletedCubby.removedCubby.Data = toyForDeletedCubby;

                    // restore the toy.
                    if (toyForDeletedCubby != null)
                    {
                        // insert it into its rightful spot.
                        if (deletionInstructions.GetOriginalFirstHolderOfToy(toyForDeletedCubby) == deletedCubby.removedCubby)
                        {
                            // must have been the first holder right away, insert back in there
                            toyForDeletedCubby.whoHoldsMe.Insert(0, deletedCubby.removedCubby);
                        }
                        else
                        {
                            toyForDeletedCubby.whoHoldsMe.Add(deletedCubby.removedCubby);
                        }

                        deletedCubby.removedCubbiesToyGetter.toyPopulatedInCubby = true;

                        // make sure if was the first holder of a toy, that notifications go out appropriately.
                        if (toyForDeletedCubby.whoHoldsMe.Count == 1)
                        {
                            toysThatBecameDeadNowRebuilt.Add(deletedCubby);
                        }
                    }

                    // now put it back in the parent's list
                    deletedCubby.parent.Children.Insert(deletedCubby.parentChildIndexAtTimeOfActualDeletion,
                        deletedCubby.removedCubby);
                }
                else if (deletedItem is SwappedToyInfo swappedToyInfo)
                {
                    // revert it.
                    Toy originalToy = swappedToyInfo.originalToy;
                    ReplaceToyKeepingExistingHolders(swappedToyInfo.replacementToy, originalToy, swappedToyInfo.action);
                    // The toy being swapped back, and all of its descendants, are recorded so the
                    // attach pass below skips them; the swap has its own notification.
                    replacedToysNeedingCleanup.Add(originalToy);
                    replacedToysNeedingCleanup.UnionWith(originalToy.GetDescendentToysOfType<Toy>());
                }
            }

            foreach (var deletedItem in deletedCubbiesInfo)
            {
                // check if this prior to the final fix-up below.
                int newPosition = deletedItem.parent.Children.IndexOf(deletedItem.removedCubby);
                // The cubby should now sit at the index it had when deletion was first planned; a
                // mismatch is logged and left as is.
                if (newPosition != deletedItem.parentChildIndex)
                {
                    logger.Error($"Position wrong: {deletedItem} at {newPosition} should be at {deletedItem.parentChildIndex}");
                }

                // if we needed to find the toy from another cubby (since with dependencies toys can show up repeatedly at wild time),
                // we should update it now.
                if (deletedItem.removedCubbiesToyGetter.getToyFromAnotherCubby &&
                    !deletedItem.removedCubbiesToyGetter.toyPopulatedInCubby)
                {
                    Toy toyForDeletedCubby = deletedItem.removedCubbiesToyGetter.GetToyForDeletedCubby();
                    deletedItem.removedCubby.Data = toyForDeletedCubby;

                    if (toyForDeletedCubby != null)
                    {
                        // insert it into its rightful spot.
                        if (deletionInstructions.GetOriginalFirstHolderOfToy(toyForDeletedCubby) == deletedItem.removedCubby)
                        {
                            // must have been the first holder right away, insert back in there
                            toyForDeletedCubby.whoHoldsMe.Insert(0, deletedItem.removedCubby);
                        }
                        else
                        {
                            toyForDeletedCubby.whoHoldsMe.Add(deletedItem.removedCubby);
                        }

                        deletedItem.removedCubbiesToyGetter.toyPopulatedInCubby = true;
                    }
                }
            }

            // check if we have to do anything - all info in tracker is still valid, since
            // it was done in processing - nothing is being removed/changed/called unnecessarily
            // clients didn't miss anything. (i.e. glyphs won't be horked).
            foreach (var restoredCubby in deletedCubbiesInfo)
            {
                Cubby cubby = restoredCubby.removedCubby;
                Toy toy = cubby.Data;
                // Notifications are queued only after every cubby is back, so the first-holder
                // flags reflect the finished structure.
                AddNotificationToQueue(new CubbyInserted(cubby.Parent, cubby, restoredCubby.parentChildIndex, toy, cubby.AmIFirstHolderOfToy()));
            }

            foreach (var restoredToy in toysThatBecameDeadNowRebuilt)
            {
                Cubby cubby = restoredToy.removedCubby;
                Toy toy = cubby.Data;
                // Remove both tests and consumes the entry, so a toy that was swapped back gets no
                // attach notification.
                if (!replacedToysNeedingCleanup.Remove(toy))
                {
                    toy.OnToyAttachedToBuilding(this);
                    AddNotificationToQueue(new ToyAttachedToCubby(cubby, toy, restoredToy.parentChildIndex, cubby.AmIFirstHolderOfToy()));
                }
            }

            // Toys held by changed cubbies that are still dirty are added, so the engine
            // recomputes them as well.
            var thingsChanged = deletionInstructions.thingsToOnThingChanged.Where(th => th is Cubby).Select(cub => cub.GetToy()).Where(t => t is IDirtManagement && ((IDirtManagement)t).Dirty).ToList();
            deletionInstructions.thingsToOnThingChanged.UnionWith(thingsChanged);

            // need to update all the compute stuff.
            ComputeEngine.MarkDirty(deletionInstructions.thingsToOnThingChanged, false);
        }

        /// <summary>When compute engines are in play, it's possible that deleting a toy can cause another related toy
        /// to get removed/destroyed as well.
        /// For example, a spline could use a different text hitbox depending on it's size. If we get a smaller hitbox while there is
        /// a callout using it, we need to blast that connection to that cubby too. Deleting said connection
        /// might seem strange, but since we are in compute-land, the line size could change the profile of the texthitbox. So in reality
        /// it's possible that they would no longer have a connection.
        /// </summary>
        public virtual List<Cubby> GetDeletionsTriggeredByDeletions(DeletionTracker tracker, List<Cubby> deletedCubbies)
        {
            List<Cubby> cubbiesTriggeredForDelete = new List<Cubby>();
            // Extra deletions are produced only when the settings ask for every holder of a
            // computable output to be removed.
            if (tracker.settings.deleteAllHoldersOfIComputableOutput)
            {
                foreach (var cubby in deletedCubbies)
                {
                    if (cubby.IsOutputFromIComputable())
                    {
                        Toy toy = cubby.Data;
                        var cubbiesHoldingToy = tracker.GetRemainingHoldersOfToy(toy);
                        if (cubbiesHoldingToy != null)
                        {
                            cubbiesTriggeredForDelete.AddRange(cubbiesHoldingToy);
                        }
                    }
                }
            }
            if (cubbiesTriggeredForDelete.Count > 0)
            {
                logger.Debug($"GetDeletionsTriggeredByDeletions.  Added {cubbiesTriggeredForDelete.Count} cubbies");
            }
            return cubbiesTriggeredForDelete;
        }

        /// <summary>Adds an edge to the toy structure in its default spot for that Toy type.</summary>
        public Cubby AddCubby(Toy parent, Toy toyForCubby, int? idx = null)
        {
            Cubby cub;
            lock (parent)
            {
                // A parent holds a given toy at most once; a duplicate request returns null and
                // changes nothing.
                if (parent.Children.Any(child => child.GetToy() == toyForCubby))
                {
                    return null; // had this connection already.
                }

                cub = new Cubby(toyForCubby);
                // -1 asks for the default position for the toy type; a clashing name is decorated
                // during insert.
                parent.InsertChildAugmentToyNameIfNeeded(idx ?? -1, cub, out var nameHadToChange);
            }
            // let nodes know they were just added.
            ComputeEngine.MarkDirty(cub);
            return cub;
        }


        /// <summary>Removes a cubby from the toy structure in its proper spot (to catch manipulations which need it)
        /// and disconnects it from the toy.</summary>
        public virtual void RemoveCubby(Cubby cubbyToRemove)
        {
            Toy toy = cubbyToRemove.GetToy();
            // When this is the last holder, removing it removes the toy as well, along with every
            // connection beneath it.
            if (cubbyToRemove.AmIOnlyHolderOfToy())
            {
                // if we are removing the last cubby pointing to the toy, remove the toy.
                // we might not remove the cubby itself if there are scripts or what not still using it
                RemoveToy(toy);
            }
            else
            {
                // only remove the cubby itself
                ComputeEngine.MarkDirty(cubbyToRemove);
                // The former parent is captured before detaching, because DisconnectFromCubby
                // needs it once the link is gone.
                Thing formerParent = cubbyToRemove.Parent;
                cubbyToRemove.RemoveFromParent();
                toy?.DisconnectFromCubby(cubbyToRemove, formerParent, this, true);
                var allCubbyDecendents = cubbyToRemove.GetAllDescendents(true);
                RemoveConnectionsToCubbies(allCubbyDecendents);
            }
        }

        /// <summary>Removes toy (and all connections from it) from the building.</summary>
        public void RemoveToy(Toy toyToRemove)
        {
            RemoveToys(new List<Toy>() { toyToRemove });
        }

        public virtual void RemoveToys(List<Toy> toysToRemove)
        {
            // let nodes know they were just marked for death.
            ComputeEngine.MarkDirty(toysToRemove);

            foreach (var toy in toysToRemove)
            {
                // cleanup cubbies
                HashSet<Cubby> allDescendents = toy.GetAllDescendents();
                RemoveConnectionsToCubbies(allDescendents);

                // toy is gone, detach it from everything holding it.
                toy.RemoveAllHoldersOfMe();

                // blow out any compute references to it.
                ComputeEngine.OnToyDeleted(toy);
            }
        }

        public bool RenameToy(Toy toyToRename, string newName)
        {
            string purifiedName = PurifyName(newName);
            // Rejects names that purifying would change, for example ones containing '/', '[', ']'
            // or newlines, instead of quietly altering them.
            if (purifiedName != newName)
            {
                return false; // tried to give it a bad name - no!
            }

            // can we name this thing this name?
            if (!toyToRename.WillNameBeUniqueInFirstHolderLocation(purifiedName))
            {
                return false;
            }

            // don't signal things if nothing changed.
            if (String.Compare(toyToRename.Name, purifiedName, StringComparison.Ordinal) == 0)
            {
                return true;
            }

            toyToRename.Name = purifiedName;
            AddNotificationToQueue(new ToyRenamed(toyToRename));
            OnToyRenamed?.Invoke(toyToRename);
            return true;
        }

        public bool RenameToyAugmentIfNeeded(Toy toyToRename, string suggestedNewName)
        {
            string newName = FindUniqueNameForToy(toyToRename, suggestedNewName); // n^2 to add things {A, AA, AAA}
            RenameToy(toyToRename, newName);
            return suggestedNewName != newName;
        }


        public string FindUniqueNameForToy(Toy toyToRename, string proposedName = null)
        {
            if (proposedName == null)
            {
                proposedName = toyToRename.Name;
            }

            proposedName = PurifyName(proposedName);

            // defaults to the name it has if there is no second parameter
            // can we name this thing this name?
            while (!toyToRename.WillNameBeUniqueInFirstHolderLocation(proposedName) && (proposedName.Length < 150))
            {
                // add a star.
                if (!StringHelper.IncrementName(ref proposedName, 1))
                {
                    proposedName += ThingNameAugmenter;
                }
            }

            return proposedName;
        }

        public void ReplaceToyKeepingExistingHolders(Toy oldToy, Toy newToy, ToySwapChildrenAction action = ToySwapChildrenAction.DetachFromOld, bool matchVisibilityToOld = true)
        {
            if (oldToy == null || newToy == null)
            {
                return;
            }

            if (oldToy == newToy)
            {
                return;
            }

            // A copy is iterated because ReplaceToy changes the old toy's holder list.
            List<Cubby> cubbies = oldToy.WhoHoldsMe.GetCopy(); // can't modify a list while enumerating it.
            foreach (var cubby in cubbies)
            {
                cubby.ReplaceToy(newToy, false, action);
            }
            // The holders are copied after all the replacements are done, so the notification
            // lists every new holder in its final order.
            List<Cubby> topHoldersOfNewToy = newToy.WhoHoldsMe.GetCopy(); // clone, since DisconnectFromCubby will fiddle with newToy.WhoHoldsMe ordering

            ComputeEngine.OnToySwapped(oldToy, newToy);

            AddNotificationToQueue(new ToySwappedKeepingCubbiesThatHoldIt(oldToy, newToy, topHoldersOfNewToy, matchVisibilityToOld));
        }

        /// <summary>This moves another building into this building. The incoming building should be discarded after this call is made.</summary>
        public virtual void MergeAnotherBuilding(Thing parentIn, Building incomingBuilding)
        {
            Toy newParent = parentIn.GetToy();

            // Toys are detached and given new serial numbers so they don't collide with the toys
            // already here.
            incomingBuilding.PrepareBuildingToBeMerged();
            foreach (Cubby c in incomingBuilding.Root.GetToy().Children)
            {
                // The children are moved one at a time, each taken from the incoming root and
                // added under the new parent.
                c.Parent.RemoveChild(c, true);
                newParent.AddChild(c, true, true);
            }
        }

        public virtual void PrepareBuildingToBeMerged()
        {
            Toy rootToy = Root.GetToy();
            rootToy.OnToyWillDetachFromBuilding();
            var descendents = rootToy.GetDescendentToysOfType<Toy>();
            foreach (Toy subObj in descendents)
            {
                subObj.OnToyWillDetachFromBuilding();
                subObj.SerialNumber = Guid.NewGuid();
            }
        }

        #endregion

        #region Private and Internal members

        /// <summary>This is the queue where all the building changes go when something happens. Then you get these notifications back and can respond to
        /// the client accordingly.</summary>
        public void SetChangedThingQueueDestination(Core.NQueue<BuildingNotification> changeQ)
        {
            buildingChangeQueue = changeQ;
        }

        public void OnToyUpdate(Toy t)
        {
            AddNotificationToQueue(new ToyUpdated(t));
        }

        public void AddNotificationToQueue(BuildingNotification thing)
        {
            // When no queue is set, notifications are dropped, but OnToyCleaned still fires.
            buildingChangeQueue?.Enqueue(thing);

            if (thing is ToyCleaned cleanMessage)
            {
                OnToyCleaned?.Invoke((Toy)cleanMessage.CleanedToy);
            }
        }

        public void AddNotificationsToQueue(List<BuildingNotification> changes)
        {
            buildingChangeQueue?.Enqueue(changes);
            foreach (var notification in changes)
            {
                if (notification is ToyCleaned clean)
                {

                    OnToyCleaned?.Invoke((Toy)clean.CleanedToy);
                }
            }
        }

        /// <summary>Go through our root, and remove cubbies from the toys they are attached to.</summary>
        internal void RemoveConnectionsToCubbies(HashSet<Cubby> cubbies)
        {
            foreach (Cubby cub in cubbies)
            {
                cub.DetachToy(true, this);
            }
        }

        public virtual void PostLoadInitialize()
        {
        }

        public void DebugStructure()
        {
            logger.Trace("BUILDING STRUCTURE ----------------------------------");
            foreach (Cubby c in Root.GetAllDescendents())
            {
                logger.Trace($"{c}");
            }
            logger.Trace("-----------------------------------------------------");

        }

        #endregion

        #region IDisposable implementation

        bool _disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern. 
        protected virtual void Dispose(bool disposing)
        {
            // A second call does nothing, even when the first came from a finalizer.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            // When called from a finalizer, other managed objects are not touched.
            if (!disposing)
            {
                return;
            }

            // actually do stuff
            ComputeEngine.Dispose();

            // main thing we are worried about here is toys that need cleanup.
            var toysNeedingDispose = Root.GetDescendentToysOfType<IDisposable>().OfType<IDisposable>(); // an enumerable cast to a collection.
            foreach (var toy in toysNeedingDispose)
            {
                toy.Dispose();
            }
        }

        #endregion
    }
}
