using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// The plan of a deletion made by <see cref="Building.PrepareToDelete"/>: the cubbies and toys that go,
    /// in the order <see cref="Building.PerformDeletion"/> removes them (children before their holders),
    /// and what it could not delete.
    /// </summary>
    public class DeletionTracker
    {
        private readonly Building _building;
        private readonly HashSet<Cubby> _mappedCubbies = new HashSet<Cubby>();
        private readonly Dictionary<Toy, Cubby> _originalFirstHolders = new Dictionary<Toy, Cubby>();

        public readonly DeletionTrackerSettings settings;
        public readonly List<DeletedThingInfo> deletedItems = new List<DeletedThingInfo>();
        public readonly List<DeletionResultPair> deletionBlockedResults = new List<DeletionResultPair>();

        /// <summary>Things whose dependents must be recomputed when the deletion happens or is undone.</summary>
        public readonly HashSet<Thing> thingsToOnThingChanged = new HashSet<Thing>();

        public DeletionTracker(Building building, DeletionTrackerSettings settings)
        {
            _building = building;
            this.settings = settings ?? new DeletionTrackerSettings();
        }

        /// <summary>
        /// Plans the deletion of the cubby, of everything below a toy that loses its last holder, and of
        /// what the building says goes along with them.
        /// </summary>
        /// <returns>The cubbies newly planned for deletion.</returns>
        public HashSet<Cubby> MapDeletion(Cubby cubby)
        {
            var visited = new HashSet<Cubby>();
            var pending = new List<Cubby> { cubby };
            while (pending.Count > 0)
            {
                var mapped = new List<Cubby>();
                foreach (var cub in pending) MapCubby(cub, visited, mapped);
                pending = mapped.Count == 0 ? new List<Cubby>()
                    : _building.GetDeletionsTriggeredByDeletions(this, mapped).Where(c => c != null && !_mappedCubbies.Contains(c)).Distinct().ToList();
            }
            return visited;
        }

        private void MapCubby(Cubby cub, HashSet<Cubby> visited, List<Cubby> mapped)
        {
            if (cub == null || cub is RootCubby || !_mappedCubbies.Add(cub)) return;
            visited.Add(cub);
            mapped.Add(cub);
            thingsToOnThingChanged.Add(cub);

            var toy = cub.Data;
            if (toy != null && !_originalFirstHolders.ContainsKey(toy)) _originalFirstHolders[toy] = toy.GetFirstHolderOfMe();

            foreach (var child in cub.Children.ToList()) MapCubby(child, visited, mapped);

            if (toy != null)
            {
                if (settings.deleteAllHoldersIfFirstCubbyRemoved && _originalFirstHolders[toy] == cub)
                {
                    foreach (var holder in GetRemainingHoldersOfToy(toy)) MapCubby(holder, visited, mapped);
                }
                if (GetRemainingHoldersOfToy(toy).Count == 0 && !deletedItems.OfType<DeletedToyInfo>().Any(d => d.removedToy == toy))
                {
                    foreach (var child in toy.Children.ToList()) MapCubby(child, visited, mapped);
                    deletedItems.Add(new DeletedToyInfo(toy));
                }
            }
            deletedItems.Add(new DeletedCubbyInfo(cub));
        }

        public bool IsAnythingToBeDeleted() => deletedItems.Count > 0;

        /// <summary>Holders of the toy that this deletion does not take.</summary>
        public List<Cubby> GetRemainingHoldersOfToy(Toy toy)
        {
            if (toy == null) return new List<Cubby>();
            return toy.WhoHoldsMe.Where(c => !_mappedCubbies.Contains(c)).ToList();
        }

        /// <summary>The toy's first holder before the deletion was planned.</summary>
        public Cubby GetOriginalFirstHolderOfToy(Toy toy)
        {
            return _originalFirstHolders.TryGetValue(toy, out var cub) ? cub : toy.GetFirstHolderOfMe();
        }
    }
}
