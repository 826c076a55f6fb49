using System.Collections.Generic;
using GARSALIA.Core;

namespace GARSALIA.Data.Framework
{
    public abstract partial class Thing
    {
        /// <summary>Collects every T toy below this thing, visiting each toy once.</summary>
        private void GetDescendentToysOfTypeInternal<T>(HashSet<T> descendents, RecursionSafetyFast rs)
        {
            CollectDescendentToys(GetChildren(), descendents, rs);
        }

        private static void CollectDescendentToys<T>(IEnumerable<Cubby> cubbies, HashSet<T> descendents, RecursionSafetyFast rs)
        {
            foreach (var cub in cubbies)
            {
                var toy = cub.GetToy();
                // A toy already seen through another holder is not walked again; the cubby's own children still are.
                bool fresh = toy != null && !rs.HaveBeenHereBefore(toy);
                if (fresh && toy is T t) descendents.Add(t);
                CollectDescendentToys(fresh ? cub.GetChildren() : cub.Children, descendents, rs);
            }
        }

        /// <summary>The T toys held directly below this thing, in child order.</summary>
        public HashSet<T> GetDirectChildToysOfType<T>()
        {
            var ret = new HashSet<T>();
            foreach (var cub in GetChildren())
                if (cub.GetToy() is T t) ret.Add(t);
            return ret;
        }

        /// <summary>Collects the T toys among the children, looking also inside drillable containers.</summary>
        private void GetChildToysOfTypeAndDrillContainersInternal<T>(HashSet<T> descendents, HashSet<Toy> descendentsToSearch)
        {
            foreach (var cub in GetChildren())
            {
                var toy = cub.GetToy();
                if (toy == null) continue;
                if (toy is T t) descendents.Add(t);
                if (toy is IDrillableContainer && descendentsToSearch.Add(toy))
                    toy.GetChildToysOfTypeAndDrillContainersInternal(descendents, descendentsToSearch);
            }
        }
    }
}
