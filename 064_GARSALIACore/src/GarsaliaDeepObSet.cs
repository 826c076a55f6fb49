using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Core
{
    /// <summary>
    /// A set that equals another set holding the same items, whatever their order, so that a group of
    /// objects can key a dictionary.
    /// </summary>
    public class GarsaliaDeepObSet<T> : HashSet<T>
    {
        public GarsaliaDeepObSet(IEnumerable<T> items) : base(items)
        {
        }

        public override bool Equals(object obj) => obj is GarsaliaDeepObSet<T> other && SetEquals(other);

        public override int GetHashCode() => this.Aggregate(Count, (h, item) => h ^ (item?.GetHashCode() ?? 0));
    }
}
