/*
 * Copies a set of cubbies under a destination parent by creating new, unprescribed cubbies that
 * hold the same toy objects, and records enough to undo and redo the copy. CopyCubbies first drops
 * entries whose parent is also listed and rejects a destination that lies inside a source. It then
 * inserts each new cubby, letting the destination rename a toy when needed. Failures go into
 * Exception rather than being thrown, and a failed copy is undone at once. RedoCopyCubbies replays
 * the deletion tracker that UndoCopyCubbies stores, so undo must run first.
 */
using GARSALIA.Logging;
using System;
using System.Collections.Generic;

namespace GARSALIA.Data.Framework {
    public class CopyCubbiesTracker : MoveCopyCubbiesTrackerBase {
        /// <summary>
        /// The cubbies created by the copy; undo deletes exactly these.
        /// </summary>
        public HashSet<Cubby> NewCubbies { get; } = new HashSet<Cubby>();

        /// <summary>
        /// Each renamed toy paired with its name before insertion, so undo can restore it.
        /// </summary>
        List<Tuple<Toy,string>> RenamedToys { get; } = new List<Tuple<Toy, string>>();

        /// <summary>
        /// Set by UndoCopyCubbies and replayed by RedoCopyCubbies.
        /// </summary>
        private DeletionTracker _deletionTracker;

        public CopyCubbiesTracker(Building building, List<Cubby> cubbiesToCopyIn, Thing destinationParent, int destinationIndex = -1)
            : base(building, destinationParent, cubbiesToCopyIn, destinationIndex) { }

        public void CopyCubbies() {
            var itemsMinusChildrenAlsoInList = RemoveChildrenWithParentsInList(_cubbiesToMoveOrCopyIn);
            // A source that is an ancestor of the destination would be copied into its own
            // subtree, so the copy stops here with Success still false.
            if (CheckSourceDescendentsForDestination(itemsMinusChildrenAlsoInList)) {
                Exception = new AncestorMovedToDescendent() {
                    destination = _destinationParent
                };
                return;
            }

            var index = _destinationIndex;
            bool toyRenamed;
            try {
                foreach (var cubby in itemsMinusChildrenAlsoInList) {
                    var oldToy = cubby.GetToy();
                    var newCubby = new Cubby(oldToy, PrescribedChild.Unprescribed);
                    var oldToyName = oldToy.Name;

                    // A negative result means the insert failed; the new cubby gives up its toy
                    // before the throw sends control to the catch block.
                    if (_destinationParent.InsertChildAugmentToyNameIfNeeded(index, newCubby, out toyRenamed) < 0) {
                        newCubby.DetachToy();
                        throw new DuplicateToySibling();
                    }
                    if (toyRenamed) {
                        RenamedToys.Add(new Tuple<Toy, string>(oldToy, oldToyName));
                    }

                    NewCubbies.Add(newCubby);

                    // A non-negative index advances so the copies keep their source order, e.g.
                    // index 2 places three copies at 2, 3 and 4. An index of -1 is passed
                    // unchanged every time.
                    if (index >= 0) {
                        index++;
                    }
                }

                var batch = new ComputeBatch(NewCubbies);
                batch.DetermineComputationOrder();
                _building.ComputeEngine.MarkDirty(NewCubbies, false);
            }
            catch (Exception ex) {
                // Success is set to false before undoing, so the undo sends no change
                // notifications and does not mark renamed toys dirty.
                Exception = ex;
                Success = false;
                UndoCopyCubbies();
                return;
            }

            // Insertion callbacks run only after every insert succeeded, each with the cubby's
            // current position.
            foreach (var cubby in NewCubbies) {
                _destinationParent.OnCubbyInserted(_building, cubby, _destinationParent.Children.IndexOf(cubby));
            }

            Success = true;
        }

        public void UndoCopyCubbies() {

            var settings = new DeletionTrackerSettings() { blockDeletionOfIComputableOutputsInInputList = false };
            _deletionTracker = _building.PrepareToDelete(settings, NewCubbies);
            if (!Success) {
                _deletionTracker.thingsToOnThingChanged.Clear(); //don't notify anyone if it wasn't a success
            }
            _building.PerformDeletion(_deletionTracker);
            // Names are restored whether or not the copy succeeded; toys are marked dirty only
            // after a successful copy.
            foreach (var pair in RenamedToys) {
                pair.Item1.Name = pair.Item2;
                if (Success) {
                    _building.ComputeEngine.MarkDirty(pair.Item1, false);
                }
            }
        }
        public void RedoCopyCubbies() {
            _building.UndoDeletion(_deletionTracker);
        }
    }
}
