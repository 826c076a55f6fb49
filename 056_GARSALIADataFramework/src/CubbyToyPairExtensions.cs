using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Framework
{
    public static class CubbyToyPairExtensions
    {
        /// <summary>The pairs whose toy is a T, compared as the source set compares.</summary>
        public static HashSet<CubbyToyPair> GetSpecificCubbyToyPairs<T>(this HashSet<CubbyToyPair> pairs)
        {
            return new HashSet<CubbyToyPair>(pairs.Where(p => p.toy is T), pairs.Comparer);
        }
    }
}
