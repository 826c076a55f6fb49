using System.Collections;

namespace GARSALIA.Core
{
    /// <summary>
    /// A list whose every operation takes a lock; enumeration walks a snapshot, so the list may be
    /// changed by other threads (or by the loop body) while it is enumerated.
    /// </summary>
    public class GarsaliaThreadSafeList<T> : IList<T>, IReadOnlyList<T>
    {
        private readonly List<T> _list;
        private readonly object _lock = new object();

        public GarsaliaThreadSafeList()
        {
            _list = new List<T>();
        }

        public GarsaliaThreadSafeList(IEnumerable<T> items)
        {
            _list = items == null ? new List<T>() : new List<T>(items);
        }

        /// <summary>The lock guarding the list, for callers that need several operations to be atomic.</summary>
        public object GetLockObject() => _lock;

        public int Count
        {
            get { lock (_lock) { return _list.Count; } }
        }

        public T this[int index]
        {
            get { lock (_lock) { return _list[index]; } }
            set { lock (_lock) { _list[index] = value; } }
        }

        public void Add(T item)
        {
            lock (_lock) { _list.Add(item); }
        }

        public void AddRange(IEnumerable<T> items)
        {
            var copy = items.ToList();
            lock (_lock) { _list.AddRange(copy); }
        }

        /// <summary>Adds the item and returns its index.</summary>
        public int AddAndGetIndex(T item)
        {
            lock (_lock)
            {
                _list.Add(item);
                return _list.Count - 1;
            }
        }

        /// <summary>Replaces the whole content in one step.</summary>
        public void ReplaceWith(IEnumerable<T> items)
        {
            var copy = items.ToList();
            lock (_lock)
            {
                _list.Clear();
                _list.AddRange(copy);
            }
        }

        public void Insert(int index, T item)
        {
            lock (_lock) { _list.Insert(index, item); }
        }

        public bool Remove(T item)
        {
            lock (_lock) { return _list.Remove(item); }
        }

        /// <summary>Removes the item and returns the index it had, or -1 when it was not present.</summary>
        /// <summary>Removes each of the items under one lock.</summary>
        public void Remove(IEnumerable<T> items)
        {
            var copy = items.ToList();
            lock (_lock) { copy.ForEach(i => _list.Remove(i)); }
        }

        public int RemoveAndGetIndex(T item)
        {
            lock (_lock)
            {
                int index = _list.IndexOf(item);
                if (index >= 0)
                {
                    _list.RemoveAt(index);
                }
                return index;
            }
        }

        /// <summary>Removes the item and returns a copy of the list as it is afterwards.</summary>
        public List<T> RemoveAndGetCopy(T item)
        {
            lock (_lock)
            {
                _list.Remove(item);
                return new List<T>(_list);
            }
        }

        public void RemoveAt(int index)
        {
            lock (_lock) { _list.RemoveAt(index); }
        }

        public void Clear()
        {
            lock (_lock) { _list.Clear(); }
        }

        public bool Contains(T item)
        {
            lock (_lock) { return _list.Contains(item); }
        }

        public int IndexOf(T item)
        {
            lock (_lock) { return _list.IndexOf(item); }
        }

        public void ForEach(Action<T> action)
        {
            foreach (var item in ToArray())
            {
                action(item);
            }
        }

        /// <summary>Gets the item at the index; false when the index is out of range.</summary>
        public bool TryGet(int index, out T item)
        {
            lock (_lock)
            {
                bool ok = index >= 0 && index < _list.Count;
                item = ok ? _list[index] : default;
                return ok;
            }
        }

        /// <summary>A copy of the current content.</summary>
        public List<T> GetCopy()
        {
            lock (_lock) { return new List<T>(_list); }
        }

        public T[] ToArray()
        {
            lock (_lock) { return _list.ToArray(); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_lock) { _list.CopyTo(array, arrayIndex); }
        }

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        bool ICollection<T>.IsReadOnly => false;
    }
}
