namespace GARSALIA.Core
{
    /// <summary>
    /// Hash-based cycle guard: <see cref="HaveBeenHereBefore"/> marks the object as visited, and
    /// <see cref="Pop"/> unmarks it when the walk leaves it (objects compared by reference).
    /// </summary>
    public class RecursionSafetyFast
    {
        private readonly HashSet<object> _visited = new HashSet<object>(ReferenceEqualityComparer.Instance);

        /// <summary>True when the object is already marked; otherwise marks it and returns false.</summary>
        public bool HaveBeenHereBefore(object item) => !_visited.Add(item);

        public void Pop(object item) => _visited.Remove(item);
    }
}
