/*
 * Moves cubbies to a new parent and keeps a record for each one so the move can be reversed.
 * MoveCubbies first validates the request: no ancestor into a descendant, no toy already under the
 * destination, no locked toys, and no prescribed children when they are forbidden. A failed check
 * sets Exception and changes nothing. Each cubby is then removed from its old parent and inserted
 * at the destination, and a compute batch is queued. A failed insert or a circular dependency
 * calls UndoMoveCubbies, which replays the records in reverse. Parent-changed notifications are
 * queued only when Success is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Framework {
    public class MoveCubbiesTracker : MoveCopyCubbiesTrackerBase {
        // each is cubby, parent, index, old toy name if change
        private List<Tuple<Cubby, Thing, int, string>> moveActions;
        /// <summary>
        /// May be null. Then `_options?.AllowPrescribedChildrenToMove == false` evaluates null ==
        /// false, which is false, so the prescribed-child check is skipped.
        /// </summary>
        private readonly MoveCubbiesOptions _options;

        public MoveCubbiesTracker(Building bldg, List<Cubby> cubbiesToMoveIn, Thing destinationParent,
            int destinationIndex = -1,
            MoveCubbiesOptions options = null) : base(bldg, destinationParent, cubbiesToMoveIn, destinationIndex) {
            this._options = options;
        }

        private static bool CheckItemsForPrescribedChildren(IEnumerable<Cubby> source) {
            //Checks that none of the given cubbies are in any of the prescribed child types
            return source.Any(cubby => cubby.ChildTag != PrescribedChild.Unprescribed);
        }

        /// <summary>
        /// Cubbies already under the destination are skipped, so reordering among siblings does not
        /// trip on their own toys.
        /// </summary>
        private static bool CheckIfAnyToysAlreadyExistInDestination(IEnumerable<Cubby> cubbiesToMove,
            Thing destination) {
            var destinationToys = destination.Children.Select(cub => cub.GetToy()).ToList();
            foreach (var cubby in cubbiesToMove) {
                if (cubby.GetParent() != destination) {
                    var toy = cubby.GetToy();
                    if (destinationToys.Contains(toy)) {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool CheckIfAnyToysLocked(IEnumerable<Cubby> source) {
            return source.Any(cubby => cubby.GetToy().Locked);
        }

        /// <summary>
        /// With ignoreLocked true, locked toys are moved anyway.
        /// </summary>
        public void MoveCubbies(bool ignoreLocked = false) {
            var leaveEarly = false;
            var itemsMinusChildrenAlsoInList = RemoveChildrenWithParentsInList(_cubbiesToMoveOrCopyIn);
            if (CheckSourceDescendentsForDestination(itemsMinusChildrenAlsoInList)) {
                Exception = new AncestorMovedToDescendent() {
                    destination = _destinationParent
                };
                return;
            }
            if (CheckIfAnyToysAlreadyExistInDestination(itemsMinusChildrenAlsoInList, _destinationParent)) {
                Exception = new DuplicateToySibling();
                return;
            }
            if (!ignoreLocked && CheckIfAnyToysLocked(itemsMinusChildrenAlsoInList)) {
                Exception = new LockedToyMoved();
                return;
            }
            // Blocks the move only when options explicitly forbid it, at least one cubby changes
            // parent and some cubby has a prescribed tag. Reordering within the destination always
            // passes.
            if (_options?.AllowPrescribedChildrenToMove == false
                && itemsMinusChildrenAlsoInList.Any(cub => cub.GetParent() != _destinationParent)
                && CheckItemsForPrescribedChildren(itemsMinusChildrenAlsoInList)) {
                Exception = new PrescribedChildMoved();
                return;
            }

            moveActions = new List<Tuple<Cubby, Thing, int, string>>(itemsMinusChildrenAlsoInList.Count);
            var notifications = new List<BuildingNotification>(itemsMinusChildrenAlsoInList.Count);

            //first, mark all for computation - after move they will have a new computational context anyway
            _building.ComputeEngine.MarkDirty(itemsMinusChildrenAlsoInList, false);
            foreach (var cubby in itemsMinusChildrenAlsoInList) {
                var oldParent = cubby.GetParent();
                var oldIndex = oldParent.Children.IndexOf(cubby);
                var oldName = cubby.GetToy().Name;
                // Removing a cubby that sits before the target in the same parent shifts the
                // target down by one. For example, moving index 1 to index 4 gives slot 3 once the
                // cubby is removed.
                if (oldParent == _destinationParent && _destinationIndex > oldIndex) {
                    _destinationIndex--;
                }
                // Notifications are suppressed here and collected into one list that is queued at
                // the end.
                oldParent.RemoveChild(cubby, notify: false);
                int newIndex = _destinationParent.InsertChildAugmentToyNameIfNeeded(_destinationIndex, cubby,
                    out var toyRenamed, false, true);
                // This cubby is put back by hand because it has no record yet; cubbies moved
                // earlier are restored by UndoMoveCubbies through moveActions.
                if (newIndex < 0) {
                    leaveEarly = true;
                    //put them back
                    oldParent.InsertChild(oldIndex, cubby, false, true);
                    Exception = new DuplicateToySibling();
                    break;
                }
                // Advancing the index keeps multiple moved cubbies in their list order; -1 stays
                // -1.
                if (_destinationIndex >= 0) {
                    _destinationIndex++;
                }
                // A null name marks "not renamed", so undo leaves the name alone.
                if (!toyRenamed) {
                    oldName = null;
                }
                moveActions.Add(Tuple.Create(cubby, oldParent, oldIndex, oldName));
                notifications.Add(new CubbyParentChanged() {
                    cubbyBeingMoved = cubby,
                    toyBeingMoved = cubby.GetToy(),
                    oldParent = oldParent,
                    newParent = _destinationParent,
                    indexInNewParent = newIndex
                });
            }

            // Only CircularDependencyException triggers a rollback here; any other exception
            // propagates with the cubbies already moved.
            try {
                var batch = new ComputeBatch(itemsMinusChildrenAlsoInList);
                batch.DetermineComputationOrder();
                _building.ComputeEngine.QueueBatch(batch);
            }
            catch (CircularDependencyException ex) {
                leaveEarly = true;
                Exception = ex;
            }

            if (leaveEarly) {
                UndoMoveCubbies();
                return;
            }
            _building.AddNotificationsToQueue(notifications);
            Success = true;
        }

        /// <summary>
        /// Restores every recorded cubby and any changed names, and always returns true. Dirty
        /// marking and parent-changed notifications happen only when the move had succeeded. Rename
        /// notifications and events are raised in every case.
        /// </summary>
        public bool UndoMoveCubbies() {
            var notifications = new List<BuildingNotification>();
            var uniqueItems = new HashSet<Cubby>(moveActions.Select(ma => ma.Item1));
            if (Success) {
                _building.ComputeEngine.MarkDirty(uniqueItems, false);
            }
            // Reverse order keeps the recorded indexes valid. Two cubbies moved from indexes 0 and
            // 1 are both recorded at 0, because the second shifted to 0. Reinserting the second at
            // 0 and then the first at 0 restores the order 0, 1.
            for (var i = moveActions.Count - 1; i >= 0; i--) {
                var (cubby, oldParent, oldIndex, oldName) = moveActions[i];
                var toy = cubby.GetToy();
                // Captured before removal, so the notification can name the parent the cubby is
                // leaving.
                var newParent = cubby.GetParent();
                _destinationParent.RemoveChild(cubby, notify: false);
                oldParent.InsertChild(oldIndex, cubby, false, notify: false);
                if (oldName != null) {
                    toy.Name = oldName;
                    _building.AddNotificationToQueue(new ToyRenamed(toy));
                    _building.RaiseOnToyRenamed(toy);
                }
                notifications.Add(new CubbyParentChanged() {
                    cubbyBeingMoved = cubby,
                    toyBeingMoved = toy,
                    oldParent = newParent,
                    newParent = oldParent,
                    indexInNewParent = oldIndex
                });
            }
            if (Success) {
                _building.ComputeEngine.MarkDirty(uniqueItems, false);
                _building.AddNotificationsToQueue(notifications);
            }
            return true;
        }
    }
}
