using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Logging;


namespace GARSALIA.Data.Framework
{
    [Blur("Thing", 1)]
    public abstract partial class Thing : IBlurSerializable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Thing");
        protected GarsaliaInterlockerToken _modifyPrescribedChildWithIdToken = new GarsaliaInterlockerToken();

        protected Thing()
        {
            Children = new GarsaliaThreadSafeList<Cubby>();
        }

        /// <summary>
        /// The copy constructor does not copy children, so a copy starts empty.
        /// </summary>
        protected Thing(Thing c)
        {
            Children = new GarsaliaThreadSafeList<Cubby>();
        }

        protected Thing(BlurSerializer s)
        {
            // Duplication reads no children, matching Serialize, which writes none in that case. A
            // duplicate starts with an empty child list.
            if (s.UserInfo is GarsaliaDuplicationUserInfo)
            {
                Children = new GarsaliaThreadSafeList<Cubby>();
                return;
            }
            Children = s.ReadGarsaliaThreadSafeObjectList<Cubby>();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            if (s.UserInfo is GarsaliaDuplicationUserInfo) return;

            s.WriteObjects(Children);
        }


        public GarsaliaThreadSafeList<Cubby> Children { get; set; }

        #region Abstract/Interface Methods

        public abstract DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false);

        /// <summary>
        /// Not every Thing inherits from Toy.  However, every Thing has a unique toy.  The toy 
        ///   is the element that is referenced by a cubby.  
        /// </summary>
        /// <returns>
        ///   null if not a toy
        /// </returns>
        public abstract Toy GetToy();

        /// <summary>
        /// Every non root cubby must have a parent. Also, all cubbies that are composed by their 
        ///   parent toys will have a parent toy.  All non root toys must have a parent cubby.
        /// </summary>
        /// <returns>
        /// null if not parent exists.
        /// </returns>
        public abstract Thing GetParent();


        /// <summary>
        /// Gets the first toy that I am a haver of
        /// </summary>
        /// <returns>
        /// null if a root toy or cubby
        /// </returns>
        public abstract IList<Thing> GetWhoHoldsMe();

        public abstract Thing GetNextThingUpTree();

        /// <summary>
        /// Gets the first computable in whose input I am a dependent.  Note, that this 
        ///   can be used fo any thing, not just computables.  If it is not a Computable, then 
        ///   its first Holder will be the first Thing up the tree.
        /// </summary>
        /// <returns>
        ///   null if not a computable and no dependents.
        /// </returns>
        public IComputable GetFirstComputableForWhichIAmAnInput()
        {
            var rs = new RecursionSafetyFast();
            // An IComputable starts with no previous thing. Anything else passes itself as the
            // starting point for the upward search.
            return GetFirstComputableForWhichIAmAnInputInternal(rs, (this is IComputable) ? null : this);
        }

        public void MarkDirty()
        {
            GetBuilding()?.ComputeEngine.MarkDirty(this);
        }

        internal abstract IComputable GetFirstComputableForWhichIAmAnInputInternal(RecursionSafetyFast rs, Thing previousThing);


        protected virtual bool CanBeExcludedFromPath => false;


        /// <summary>
        /// Gets the cubbies that are back to the root.
        /// </summary>
        /// <returns>The path back to root as cubbies, or null if the root was never reached</returns>
        public Stack<Cubby> GetPathAsCubbies()
        {
            var path = new Stack<Cubby>();

            var current = this;
            while (current != null)
            {
                // The walk stops at either kind of root without adding it. The root is never part
                // of the returned path.
                if (current is RootCubby || current is RootToy) break;

                if (current is Cubby c) path.Push(c);

                current = current.GetNextThingUpTree();
            }

            // Running out of parents without meeting a root means the thing is detached, and
            // callers get null instead of a partial path.
            if (current == null) return null; // never got to the root.
            return path;
        }

        public string GetPath(bool fullPath = false)
        {
            return ConvertCubbyListToPath(GetPathAsCubbies(), fullPath);
        }

        private static string ConvertCubbyListToPath(Stack<Cubby> cubbies, bool fullPath)
        {
            if (cubbies == null) return null;
            // For a direct child of the root, the stack is empty and the path is an empty string.
            // That is distinct from null, which means disconnected.
            if (cubbies.Count == 0) return string.Empty;

            var path = new StringBuilder();
            // move from back to front 
            while (cubbies.Count > 0)
            {
                var toy = cubbies.Pop().Data;

                // Toys that can be excluded are skipped unless fullPath is requested.
                if (fullPath || !toy.CanBeExcludedFromPath)
                {
                    path.Append(toy.Name);
                    if (cubbies.Count > 0) path.Append('/');

                }
            }

            return path.ToString();
        }


        public override string ToString()
        {
            var details = new Stack<string>();

            var current = this;
            bool keepGoing = true;
            while (current != null && keepGoing)
            {
                keepGoing = current.AddDescription(details);

                if (keepGoing) current = current.GetNextThingUpTree();
            }

            // The last AddDescription pushed a link separator that has nothing after it once the
            // chain ends without a root. That separator is dropped here.
            if (current == null) details.Pop(); // remove the last dash since its not a link 
            // Because this is a stack, the text pushed last comes out first. The result reads type
            // name, "-->", then the chain from the top down, with "Disconnected " in front when no
            // stopping point was found.
            details.Push("-->");

            details.Push(GetType().Name);
            if (current == null) details.Push("Disconnected ");

            var sb = new StringBuilder();
            while (details.Any()) sb.Append(details.Pop());

            return sb.ToString();
        }
        /// <summary>
        /// Adds the description and returns 
        /// </summary>
        /// <param name="descr">stack of string descriptions that will be appended to 
        ///    the parent by stack index reverse ordered.</param>
        /// <returns>true if we should keep going after this thing</returns>
        protected abstract bool AddDescription(Stack<string> descr);

        #endregion

        public Building GetBuilding()
        {
            var thisThing = this;
            while (thisThing != null)
            {
                RootToy rootToy = thisThing.GetToy() as RootToy;
                if (rootToy != null)
                {
                    // The first root toy found ends the walk even if it has no building.
                    return rootToy.ParentBuilding; // can be null.
                }
                thisThing = thisThing.GetNextThingUpTree();
            }
            return null; // this is not connected to anywhere.
        }

        public IEnumerable<Toy> GetDirectChildToys()
        {
            return Children.Select(c => c.GetToy());
        }

        public void AddChild(Cubby child, bool enforceUniqueSiblingNames = true, bool purifyName = true)
        {
            InsertChild(-1, child, enforceUniqueSiblingNames, true, purifyName);
        }

        public void InsertChild(int idx, Cubby child, bool enforceUniqueSiblingNames = true, bool notify = true, bool purifyName = true)
        {
            if (child == null) return;

            var newToy = child.GetToy();
            Building parentBuilding = null;

            if (newToy != null)
            {
                parentBuilding = GetBuilding();
                // Names are purified only when this node is already attached to a building,
                // because PurifyName is a Building rule.
                if (parentBuilding != null && purifyName == true)
                {
                    newToy.Name = Building.PurifyName(newToy.Name);
                }

                if (enforceUniqueSiblingNames == true)
                {
                    // The name keeps incrementing until no sibling matches, ignoring case. This
                    // runs before insertion, so the child never collides with itself.
                    while (FindChild(newToy.Name) != null)
                        newToy.Name = newToy.Name.IncrementName();
                }
            }
            child.Parent = this;

            // A negative idx appends, and the actual position is captured for the insert
            // notification.
            if (idx < 0) idx = Children.AddAndGetIndex(child);
            else Children.Insert(idx, child);

            // A detached parent gives a null building, which skips notification and the attach
            // cascade.
            OnCubbyInserted(parentBuilding, child, idx, notify);
        }

        /// <summary>
        /// Removes a child without removing it from the toy catalog.  This just removes the child
        /// from the hierarchy.  Use Building.RemoveCubby(child) to totally remove it from everywhere.
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public virtual bool RemoveChild(Cubby child, bool notify = true)
        {
            if (child == null) return false;

            bool success = Children.Remove(child);

            // Only a successful removal queued while attached produces a notification. The return
            // value is true whenever the child was in the list.
            if (success && notify)
            {
                var bld = GetBuilding();

                if (bld == null) return success;

                bld.AddNotificationToQueue(new CubbyRemoved(this, GetToy(), child));
            }

            return success;
        }

        public int AddChildAugmentToyNameIfNeeded(Cubby child)
        {
            bool _;
            return InsertChildAugmentToyNameIfNeeded(-1, child, out _); // _ no longer used, preserving logic.
        }

        public int InsertChildAugmentToyNameIfNeeded(int idx, Cubby child, out bool nameAugmented, bool notify = true, bool checkForDuplicateChildToys = true)
        {
            nameAugmented = false;

            Toy childToy = child?.GetToy();
            // -1 signals that nothing was inserted. This happens for a null child, a child with no
            // toy, or a detached parent.
            if (childToy == null) return -1;

            Building bld = GetBuilding();
            if (bld == null) return -1;

            if (checkForDuplicateChildToys)
            {
                // Toys are compared by reference, so the same toy cannot sit under two sibling
                // cubbies of one parent.
                if (Children.Any(cub => cub.GetToy() == child.GetToy()))
                {
                    logger.Error($"Blocked adding a duplicate toy child list for {GetPath()}");
                    return -1;
                }
            }

            // The purified name is taken before insertion. The building compares against it after
            // attach to decide whether a suffix was needed.
            var originalToyName = Building.PurifyName(childToy.Name);

            child.Parent = this;

            if (idx < 0) idx = Children.AddAndGetIndex(child);
            else Children.Insert(idx, child);

            OnCubbyInserted(bld, child, idx, notify);

            // Renaming happens after the insert notification, so listeners first see the toy under
            // its original name.
            if (bld.RenameToyAugmentIfNeeded(childToy, originalToyName))
                nameAugmented = true;

            return idx;
        }

        /// <summary>
        /// Adds a cubby to the parent cubby without adding the toy.
        /// This is used when the toy has already been added and this
        /// would like to attach it.
        /// </summary>
        /// <param name="child"></param>
        public void AddChildWithoutToy(Cubby child, bool notify = true)
        {
            if (child == null) return;

            child.Parent = this;
            // The toy is attached as is, with no renaming or uniqueness check.
            var idx = Children.AddAndGetIndex(child);

            OnCubbyInserted(GetBuilding(), child, idx, notify);
        }

        /// <summary>
        ///     Gets all paths to root.  
        /// </summary>
        /// <param name="filterPathsThatAllowSelfNesting">If this argument is true, we exclude paths to root.  Selfe nesting is exactly what it sounds like.
        /// For instance, a DrillContainer has a prototypeCubby that allow self nesting.  The same toy can be paced in one of these cubbies of different DrillContainers
        /// an exist more than once without violating the self harmony.  Or for instance a PaintingContainer.  In cases of self nesting, the true parent of a toy
        /// can be ambiguous.  Therefore, when discovering the root path of a toy, it is sometimes neccesary to get all the paths and discount the ones that
        /// cover self nesting and look at what is left.  </param>
        /// <returns></returns>
        public List<List<Cubby>> GetAllPathsToRoot(bool filterPathsThatAllowSelfNesting = false)
        {
            var paths = new List<List<Cubby>>();
            var path = new List<Cubby>();

            var thisCubby = this as Cubby;
            if (thisCubby != null)
            {
                // Root cubbies and cubbies without a parent have no path, so they return an empty
                // list rather than null.
                if (this is RootCubby) return paths;
                var parent = thisCubby.Parent;
                if (parent == null) return paths;
                parent.GetPathsToRootInternal(paths, path);
            }
            else if (this is Toy)
            {
                // A root toy has no path. Any other Thing that is neither a Cubby nor a Toy also
                // gets an empty list.
                if (this is RootToy) return paths;
                GetPathsToRootInternal(paths, path);
            }

            if (filterPathsThatAllowSelfNesting) // backwards on purpose. Some paths will no longer be paths anymore. Rather subsets of paths.
            {
                // The loop runs backwards so RemoveAt does not shift entries that have not been
                // checked yet. A whole path is dropped if any cubby on it allows self nesting.
                for (int loopIdx = paths.Count - 1; loopIdx >= 0; loopIdx--)
                {
                    var onePath = paths[loopIdx];
                    if (onePath.Any(cubby => cubby.DoesCubbyAllowSelfNesting))
                    {
                        paths.RemoveAt(loopIdx);  // remove the entire path because we know it contains a toy in a cubby that allows self nesting.
                                                  // Again, backwards on purpose, many paths will cease to be paths anymore since they will but subsets of other paths.
                    }
                }
            }


            return paths;
        }


        public T GetFirstInstanceOfTypeInPathsToRoot<T>() where T : class
        {
            var rs = new RecursionSafetyFast();
            return GetFirstInstanceOfTypeInPathsToRootInternal<T>(rs);

        }


        private T GetFirstInstanceOfTypeInPathsToRootInternal<T>(RecursionSafetyFast rs) where T : class
        {
            // The recursion guard stops revisiting through cyclic holder chains. Each holder is
            // tested for T before its own holders are searched, so the search goes depth first in
            // holder order.
            if (rs.HaveBeenHereBefore(this)) return null;

            foreach (Thing thing in GetWhoHoldsMe())
            {
                T toy;
                if ((toy = thing as T) != null)
                    return toy;
                toy = thing.GetFirstInstanceOfTypeInPathsToRootInternal<T>(rs);
                if (toy != null) return toy;
            }

            rs.Pop(this);
            return null;
        }


        /// <summary>
        /// Is this thing in paths to root?
        /// </summary>
        /// <typeparam name="T">The type to test for</typeparam>
        public bool IsTypeInPathsToRoot<T>() where T : class
        {
            return GetFirstInstanceOfTypeInPathsToRoot<T>() != null;
        }


        /// <summary>
        /// Starting with my parent, is there a T in any of my pathes to root, 
        /// NOTE:: DrillContainerPts taint this answer
        /// /// </summary>
        /// <typeparam name="T">The type to test for</typeparam>
        public T GetFirstInstanceOfTypeInFirstPathToRoot<T>() where T : class
        {
            // Only the single GetNextThingUpTree chain is followed, starting above this thing.
            // Other holders are not considered.
            Thing currentThing = GetNextThingUpTree();
            while (currentThing != null)
            {
                T t = currentThing as T;
                if (t != null) return t;

                currentThing = currentThing.GetNextThingUpTree();

            }
            return null;
        }

        /// <summary>
        /// Starting with my parent, is toy in any of my pathes to root, 
        /// NOTE:: DrillContainerPts taint this answer
        /// </summary>
        /// <param name="toy">The toy to test for</param>
        public bool IsToyInFirstPathToRoot(Toy toy)
        {
            Thing currentThing = GetNextThingUpTree();
            while (currentThing != null)
            {
                if (currentThing == toy) return true;

                currentThing = currentThing.GetNextThingUpTree();

            }
            return false;
        }

        /// <summary>
        /// Is toy in any of my pathes to root, 
        /// </summary>
        /// <param name="toy">The toy to test for</param>
        public bool IsToyInPathsToRoot(Toy toy)
        {
            var rs = new RecursionSafetyFast();
            if (this is Toy)
            {
                // A toy is searched from each of its holders. Any holder path reaching the toy
                // gives true.
                foreach (var holder in this.GetWhoHoldsMe())
                {
                    if (holder.IsToyInPathsToRootInternal(toy, rs))
                        return true;
                }
                return false;
            }
            return IsToyInPathsToRootInternal(toy, rs);

        }
        internal abstract void GetPathsToRootInternal(List<List<Cubby>> accumulatedPaths, List<Cubby> currentPath);

        internal abstract bool IsToyInPathsToRootInternal(Toy toy, RecursionSafetyFast rs);

        public virtual Cubby FindChild(string name, int index = 0)
        {
            Cubby ret = null;

            if (index == 0)
            {
                // Matching ignores case, so "Wall" and "wall" count as the same sibling name.
                ret = Children.FirstOrDefault(cub => string.Compare(cub.GetToy().Name, name, StringComparison.OrdinalIgnoreCase) == 0);
            }
            else
            {
                List<Cubby> cubbies = Children.Where(cub => (string.Compare(cub.GetToy().Name, name, StringComparison.OrdinalIgnoreCase) == 0)).ToList();
                // An index greater than zero selects among same-named siblings. It must be below
                // the match count or the list indexer throws.
                if (!cubbies.Any()) return null;
                ret = cubbies[index];
            }

            return ret;
        }

        public Toy FindToy(string pathBelow)
        {
            if (pathBelow == null) return null;

            // Split returns at least one element for any non-null string, so an empty path
            // searches for a toy with an empty name.
            var steps = pathBelow.Split('/');

            if (steps.Length == 0) return null;

            int stepsIdx = 0; // index into steps array, tell me how far down I should get.

            var children = GetChildren();

            bool keepDiggging;

            do
            {
                keepDiggging = false;
                var lookingForName = steps[stepsIdx];
                foreach (var cubby in children)
                {
                    var toy = cubby.Data;

                    if (toy == null) continue;

                    // Unlike FindChild, path steps match names with exact, case-sensitive
                    // comparison.
                    if (toy.Name != lookingForName) continue;

                    // found toy
                    stepsIdx++; // inc step
                    if (stepsIdx == steps.Length)
                    {
                        // steps are exhausted, return the result
                        return toy;
                    }

                    keepDiggging = true; // keep going down one more level
                    // Only the first matching child at each level is followed. If a deeper step
                    // fails under it, other same-named siblings are not tried.
                    children = cubby.GetChildren();
                    break;
                }
            }
            while (keepDiggging);

            return null;
        }

        public HashSet<Cubby> GetAllDescendents(bool onlyDirectChildren = false, bool ignoreMultiHeldToyBranches = false, bool firstHoldersOnly = false)
        {
            var descendents = new HashSet<Cubby>();
            GetAllDescendentsInternal(descendents, onlyDirectChildren, ignoreMultiHeldToyBranches, firstHoldersOnly);
            return descendents;
        }

        private void GetAllDescendentsInternal(HashSet<Cubby> descendents, bool onlyDirectChildren = false, bool ignoreMultiHeldToyBranches = false, bool firstHoldersOnly = false)
        {
            // GetChildren may be overridden, while Children is always the raw stored list.
            IList<Cubby> toSearch = onlyDirectChildren ? Children : GetChildren();

            foreach (Cubby cub in toSearch)
            {

                // A cubby that is not the first holder of its toy is not collected. Its own
                // Children are still scanned, passed in as onlyDirectChildren, so the walk
                // continues without duplicating a multi-held toy's subtree.
                bool ignoreChildren = firstHoldersOnly && !cub.AmIFirstHolderOfToy();

                if (!ignoreChildren)
                {
                    //NOTE:: This used to be if (descendents.Contains(cub)) continue; but the HashSet.Add method returns True
                    //If the set was modified Otherwise false.
                    if (!descendents.Add(cub))
                        continue;

                    if (ignoreMultiHeldToyBranches)
                    {
                        Toy toy = cub.GetToy();
                        // The cubby itself is kept, but branches under toys with more than one
                        // holder are not descended.
                        if (toy != null && toy.WhoHoldsMe.Count > 1) continue;
                    }
                }



                cub.GetAllDescendentsInternal(descendents, ignoreChildren, ignoreMultiHeldToyBranches, firstHoldersOnly);
            }
        }

        public HashSet<T> GetDescendentToysOfType<T>()
        {
            var descendents = new HashSet<T>();
            var rs = new RecursionSafetyFast();
            GetDescendentToysOfTypeInternal(descendents, rs);
            return descendents;
        }

        private static HashSet<CubbyToyPair> GetUniqueCubbyToyPairsFromDescendents(HashSet<Cubby> descendentCubbies)
        {
            // The set compares by toy, so a toy reached through several cubbies yields one pair,
            // the first one seen. Cubbies without a toy are left out.
            var ret = new HashSet<CubbyToyPair>(CubbyToyPair.ToyComparer);
            foreach (Cubby cub in descendentCubbies)
            {
                var cubToyPair = new CubbyToyPair
                {
                    cubby = cub,
                    toy = cub.GetToy()
                };

                if (!cubToyPair.HasNull())
                {
                    ret.Add(cubToyPair);
                }
            }
            return ret;
        }

        /// <summary>
        /// Gets all specific toys as a list of cubby/toy pairs.  This assumes that all descendent toys will always be the same.  Toys should
        /// never have multiple parents.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ICollection<CubbyToyPair> GetSpecificDescendentCubbyToyPairs<T>()
        {
            return GetUniqueCubbyToyPairsFromDescendents(GetAllDescendents()).GetSpecificCubbyToyPairs<T>();
        }

        public HashSet<Cubby> GetChildrenAndDrillContainers()
        {
            var descendents = new HashSet<Cubby>();
            GetChildrenAndDrillContainersInternal(descendents);
            return descendents;
        }

        private void GetChildrenAndDrillContainersInternal(HashSet<Cubby> descendents)
        {
            foreach (var cub in GetChildren())
            {
                // Drill containers are included and also expanded. Add returning false prevents
                // visiting a cubby twice.
                if (descendents.Add(cub))
                {
                    if (cub.Data is IDrillableContainer)
                    {
                        cub.GetChildrenAndDrillContainersInternal(descendents);
                    }
                }
            }
        }

        public HashSet<Toy> GetChildToysAndDrillContainers()
        {
            return new HashSet<Toy>(GetChildrenAndDrillContainers().Select(cub => cub.GetToy()).Where(t => t != null));
        }

        public HashSet<T> GetChildToysOfTypeAndDrillContainers<T>()
        {
            var descendents = new HashSet<T>();
            var descendentsToSearh = new HashSet<Toy>();

            GetChildToysOfTypeAndDrillContainersInternal(descendents, descendentsToSearh);
            return descendents;
        }

        public T GetFirstDirectChildToyOfTypeOrDefault<T>(Predicate<T> optionalPredicate = null) where T : Toy
        {
            foreach (var cub in GetChildren())
            {
                var t = cub.Data as T;
                if (t == null) continue;

                if (optionalPredicate == null) return t;

                if (optionalPredicate(t)) return t;
            }
            return null;
        }



        public HashSet<CubbyToyPair> GetSpecificChildToysAndDrillContainersForCubbyToyPairs<T>()
        {
            return GetUniqueCubbyToyPairsFromDescendents(GetChildrenAndDrillContainers()).GetSpecificCubbyToyPairs<T>();
        }

        /// <summary>
        /// Gets all non drill container descendents.
        /// FRO SHORTTERM USE for backward compatability as sometimes the order of iteration matteres
        /// </summary>
        /// <returns></returns>
        public List<Cubby> GetChildrenAndDrillContainersOrdered()
        {
            var descendents = new List<Cubby>();
            var rs = new RecursionSafetyFast();
            GetChildrenAndDrillContainersOrderedInternal(descendents, rs);
            return descendents;
        }

        private void GetChildrenAndDrillContainersOrderedInternal(List<Cubby> descendents, RecursionSafetyFast rs)
        {
            var toSearch = GetChildren();
            // Drill containers themselves are not listed, only their non-container contents, in
            // child order. The guard stops re-entry through cycles.
            if (rs.HaveBeenHereBefore(this)) return;
            foreach (var cub in toSearch)
            {
                if (cub != null)
                {
                    if (cub.GetToy() is IDrillableContainer)
                    {
                        cub.GetChildrenAndDrillContainersOrderedInternal(descendents, rs);
                    }
                    else
                    {
                        descendents.Add(cub);
                    }
                }
            }
            rs.Pop(this);
        }

        /// <summary>
        /// Gets all non drill container descendents.
        /// FRO SHORTTERM USE for backward compatability as sometimes the order of iteration matteres
        /// </summary>
        /// <returns></returns>
        public List<Toy> GetChildToysAndDrillContainersOrdered()
        {
            return new List<Toy>(GetChildrenAndDrillContainersOrdered().Select(cubby => cubby.GetToy()));
        }


        /// <summary>
        /// Gets all non drill container descendents.
        /// FRO SHORTTERM USE for backward compatability as sometimes the order of iteration matteres
        /// </summary>
        /// <returns></returns>
        public List<T> GetSpecificChildToysAndDrillContainersOrdered<T>()
        {
            return GetChildToysAndDrillContainersOrdered().OfType<T>().ToList();
        }

        public virtual IList<Cubby> GetChildren()
        {
            return Children;
        }

        public void OnCubbyInserted(Building bld, Cubby cubby, int childIndex, bool notify = true)
        {
            // Nothing is queued or attached until the parent is part of a building.
            if (bld == null) return;

            if (notify)
            {
                bld.AddNotificationToQueue(new CubbyInserted(this, cubby, childIndex, cubby.Data, cubby.AmIFirstHolderOfToy()));
            }

            var toy = cubby.GetToy();
            // Only the toy's first holder attaches it and replays its children. A toy held by
            // several cubbies is therefore attached once, not once per holder.
            if (toy != null && toy.GetFirstHolderOfMe() == cubby)
            {
                toy.OnToyAttachedToBuilding(bld);

                var children = toy.Children;

                for (int childIdx = 0; childIdx < children.Count; childIdx++)
                {
                    // Nested inserts always notify, even when the top-level insert was silent.
                    toy.OnCubbyInserted(bld, children[childIdx], childIdx);
                }
            }

            var childChildren = cubby.Children;

            // The cubby's own children are replayed recursively with their positions, so a subtree
            // built while detached is fully announced when attached.
            for (int childIdx = 0; childIdx < childChildren.Count; childIdx++)
            {
                cubby.OnCubbyInserted(bld, childChildren[childIdx], childIdx);
            }
        }

        public Cubby GetPrescribedChild(PrescribedChild pc)
        {
            return Children.FirstOrDefault(cub => cub.ChildTag == pc);
        }

        public List<Cubby> GetChildCubbies()
        {
            return Children.ToList();
        }

        public IList<Cubby> GetPrescribedChildren(PrescribedChild pc)
        {
            var ret = Children.Where(cub => cub.ChildTag == pc).ToList();

            // An empty match returns null, not an empty list, and callers must check for null.
            if (ret.Count >= 1) return ret;

            return null;
        }

        public Toy GetPrescribedChildsToy(PrescribedChild pc)
        {
            return GetPrescribedChild(pc)?.GetToy();
        }

        public IList<Toy> GetPrescribedChildrensToys(PrescribedChild pc)
        {
            var childCubies = GetPrescribedChildren(pc);
            if (childCubies == null) return null;

            var ret = childCubies.Select(cubby => cubby.GetToy()).Where(toy => toy != null).ToList();

            // Null is also returned when every matching cubby lacks a toy.
            if (ret.Count >= 1) return ret;
            return null;
        }

        public T GetSpecificSingleChild<T>() where T : Toy
        {
            return Children.Where(child => child.GetToy() is T).Select(child => child.GetToy() as T).FirstOrDefault();
        }

        /// <summary>
        /// Gets the cubby that directly contains a T, If it exists, else null
        ///   No search happens, the direct children are the ones that are searched.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>The cubby, if it contains the requested T, else null</returns>
        private Cubby GetSpecificSingleChildsCubby<T>() where T : Toy
        {
            return Children.Where(child => child.GetToy() is T).FirstOrDefault();
        }

        /// <summary>
        /// Get's the first child toy of this type or addes a new toy of the specified
        /// type and returns that.  Note that this method has an interlock and is 
        /// threadsafe.  However, if it needs to add a new child cubby, it returns
        /// it when the add it done but the interlock is already released.  So it is
        /// possible that if this is called immediately after its return, there would be two T's.
        /// To be entirely safe, one should add an interlocker around both calls.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetSpecificSingleChildOrAdd<T>() where T : Toy, new()
        {
            // Checking and adding happen under the same lock, so two callers cannot both find no T
            // and each add one. The lock is released on return, so a call that follows still needs
            // its own lock around both steps.
            using (new GarsaliaInterlocker(ref _modifyPrescribedChildWithIdToken))
            {
                var rett = GetSpecificSingleChild<T>();
                if (rett != null)
                {
                    return rett;
                }

                rett = new T();
                AddChild(new Cubby(rett), true, true);
                return rett;
            }
        }

        /// <summary>
        /// Either replaces the old cubby's toy with the new one or creates a new one
        /// of given type.  Either way, this toy should be the one and only one of the given type afterwards. This is
        /// thread safe but assumes that you never want toys with SimilarTypeSiblingNames and will mutate you're name if this
        /// thing already has one of the specified types. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="toy"></param>
        public void SetSpecificSingleChild<T>(T toy) where T : Toy
        {
            // Under the shared lock, the lookup and the add or replace happen as one step. This
            // keeps at most one direct child holding a T for callers that use these methods.
            using (new GarsaliaInterlocker(ref _modifyPrescribedChildWithIdToken))
            {
                var loadedToyCubby = GetSpecificSingleChildsCubby<T>();
                if (loadedToyCubby == null)
                {
                    AddChild(new Cubby(toy), true, true);
                }
                else
                {
                    loadedToyCubby.ReplaceToy(toy, true);
                }
            }
        }

        public bool RemoveSpecificSingleChild<T>() where T : Toy
        {
            // Same lock as the add and set methods, so a removal cannot interleave with a
            // concurrent add of the same kind. The cubby is removed through its building, and
            // nothing happens if it is detached. The result is true whenever a matching cubby was
            // found, even if it had no building.
            using (new GarsaliaInterlocker(ref _modifyPrescribedChildWithIdToken))
            {
                var childCubby = GetSpecificSingleChildsCubby<T>();
                if (childCubby != null)
                {
                    childCubby.GetBuilding()?.RemoveCubby(childCubby);
                }

                return childCubby != null;
            }
        }

    }
}
