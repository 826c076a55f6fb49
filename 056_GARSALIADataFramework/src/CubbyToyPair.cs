using System.Collections.Generic;

namespace GARSALIA.Data.Framework
{
    /// <summary>A toy together with the cubby it was found in.</summary>
    public class CubbyToyPair
    {
        public Cubby cubby;
        public Toy toy;

        /// <summary>Compares pairs by their toy only, so one toy reached through several cubbies counts once.</summary>
        public static readonly IEqualityComparer<CubbyToyPair> ToyComparer = new ToyEqualityComparer();

        /// <summary>Same cubby holding the same toy.</summary>
        public bool IsEqual(CubbyToyPair other) => other != null && ReferenceEquals(cubby, other.cubby) && ReferenceEquals(toy, other.toy);

        public bool HasNull() => cubby == null || toy == null;

        private class ToyEqualityComparer : IEqualityComparer<CubbyToyPair>
        {
            public bool Equals(CubbyToyPair x, CubbyToyPair y) => ReferenceEquals(x?.toy, y?.toy);

            public int GetHashCode(CubbyToyPair obj) => obj?.toy == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj.toy);
        }
    }
}
