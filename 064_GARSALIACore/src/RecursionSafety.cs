namespace GARSALIA.Core
{
    /// <summary>
    /// Guards a recursive walk against cycles: the objects on the current path are kept on a stack
    /// (compared by reference).
    /// </summary>
    public class RecursionSafety
    {
        private readonly List<object> _path = new List<object>();

        /// <summary>True when the object is already on the current path.</summary>
        public bool HaveBeenHereBefore(object item) => _path.Any(p => ReferenceEquals(p, item));

        public void Push(object item) => _path.Add(item);

        /// <summary>Removes the most recently pushed object.</summary>
        public void Pop()
        {
            if (_path.Count > 0)
            {
                _path.RemoveAt(_path.Count - 1);
            }
        }
    }
}
