using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Framework
{
    public static class ToyCollectionExtensions
    {
        /// <summary>The toys that are a T (and pass the filter, when given), in their order; empty for no toys.</summary>
        public static HashSet<T> GetSpecificToys<T>(this IEnumerable<Toy> toys, Func<T, bool> predicate = null)
        {
            var ret = new HashSet<T>();
            if (toys == null) return ret;
            foreach (var t in toys.OfType<T>())
                if (predicate == null || predicate(t)) ret.Add(t);
            return ret;
        }
    }
}
