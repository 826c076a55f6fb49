/*
 * Wraps a private HashSet and guards each call with a lock on the wrapper object itself, so
 * outside code can lock on the same object to make several calls atomic. Operations that take
 * another sequence copy it to a list before locking. Enumeration runs over an array copied under
 * the lock.
 */
using System.Collections;

namespace GARSALIA.Core
{
    /// <summary>
    /// A hash set whose every operation locks on the set itself; enumeration walks a snapshot.
    /// </summary>
    public class GarsaliaThreadSafeHashSet<T> : ICollection<T>, IReadOnlyCollection<T>
    {
        private readonly HashSet<T> _set;

        public GarsaliaThreadSafeHashSet()
        {
            _set = new HashSet<T>();
        }

        public GarsaliaThreadSafeHashSet(IEnumerable<T> items)
        {
            // A null source gives an empty set instead of throwing.
            _set = items == null ? new HashSet<T>() : new HashSet<T>(items);
        }

        public int Count
        {
            get { lock (this) { return _set.Count; } }
        }

        bool ICollection<T>.IsReadOnly => false;

        public bool Add(T item)
        {
            lock (this) { return _set.Add(item); }
        }

        void ICollection<T>.Add(T item) => Add(item);

        public bool Remove(T item)
        {
            lock (this) { return _set.Remove(item); }
        }

        public int RemoveWhere(Predicate<T> match)
        {
            // The predicate runs while the lock is held.
            lock (this) { return _set.RemoveWhere(match); }
        }

        public void Clear()
        {
            lock (this) { _set.Clear(); }
        }

        public bool Contains(T item)
        {
            lock (this) { return _set.Contains(item); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (this) { _set.CopyTo(array, arrayIndex); }
        }

        /// <summary>The internal set itself; the caller must hold the lock on this object while using it.</summary>
        public HashSet<T> GetInternalHashSetUnsafe() => _set;

        public T[] ToArray()
        {
            lock (this) { return _set.ToArray(); }
        }

        public void UnionWith(IEnumerable<T> other)
        {
            // Materialising the argument first means a lazy or slow source is enumerated before
            // the lock is taken, not while holding it.
            var copy = other.ToList();
            lock (this) { _set.UnionWith(copy); }
        }

        public void ExceptWith(IEnumerable<T> other)
        {
            var copy = other.ToList();
            lock (this) { _set.ExceptWith(copy); }
        }

        public void IntersectWith(IEnumerable<T> other)
        {
            var copy = other.ToList();
            lock (this) { _set.IntersectWith(copy); }
        }

        /// <summary>Makes the set hold exactly the given items, in one locked step.</summary>
        public void Replace(IEnumerable<T> other)
        {
            var copy = other.ToList();
            lock (this)
            {
                _set.Clear();
                _set.UnionWith(copy);
            }
        }

        /// <summary>
        /// Enumerates a copy taken under the lock, so changes made during a loop are not seen and
        /// do not break it.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
