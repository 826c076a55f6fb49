/*
 * Holds shared state and checks for the move and copy trackers: the building, destination parent,
 * source cubbies and insertion index given at construction, plus the Success and Exception results
 * that subclasses set. Both helpers run before anything changes. One reduces the source list to
 * entries with no listed parent, and the other detects a destination that sits inside a source.
 */
using GARSALIA.Logging;

using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Framework {
    public abstract class MoveCopyCubbiesTrackerBase {
        protected readonly Building _building;
        protected readonly Thing _destinationParent;
        protected readonly List<Cubby> _cubbiesToMoveOrCopyIn;
        /// <summary>
        /// Not readonly, because the move tracker shifts it as cubbies are removed and inserted.
        /// </summary>
        protected int _destinationIndex;

        public bool Success { get; protected set; } = false;
        public Exception Exception { get; protected set; } = null;

        protected MoveCopyCubbiesTrackerBase(Building bldg, Thing destinationParent, List<Cubby> cubbiesToMoveOrCopyIn, int destinationIndex) {
            _building = bldg;
            _destinationParent = destinationParent;
            _cubbiesToMoveOrCopyIn = cubbiesToMoveOrCopyIn;
            _destinationIndex = destinationIndex;
        }

        /// <summary>
        /// A cubby is kept unless another entry is its direct parent, matched either as the entry
        /// itself or as its toy. For example, [A, B] where B's parent is A's toy gives [A]. Order
        /// is preserved, and an empty list gives an empty list.
        /// </summary>
        public static List<Cubby> RemoveChildrenWithParentsInList(List<Cubby> items) {
            var itemsMinusChildrenAlsoInList = new List<Cubby>();
            for (int i = 0; i < items.Count; i++) {
                Cubby cubby = items[i];
                if (!items.Where((t, j) => j != i).Select(item => new {item, itemToy = item.GetToy()})
                        .Where(c => cubby.Parent == c.itemToy || cubby.Parent == c.item).Select(c => c.item).Any()) {
                    itemsMinusChildrenAlsoInList.Add(cubby);
                }
            }
            return itemsMinusChildrenAlsoInList;
        }

        /// <summary>
        /// Gathers every cubby on every path from the destination to the root and returns true if
        /// any source is among them.
        /// </summary>
        protected bool CheckSourceDescendentsForDestination(IEnumerable<Cubby> source) {
            var destDescendents =
                new HashSet<Cubby>(_destinationParent.GetAllPathsToRoot(true).SelectMany(cub => cub));
            return source.Any(destDescendents.Contains);
        }
    }
}
