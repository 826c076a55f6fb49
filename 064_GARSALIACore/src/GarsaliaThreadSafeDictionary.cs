using System.Collections.Concurrent;

namespace GARSALIA.Core
{
    /// <summary>
    /// A concurrent dictionary that also offers the plain Dictionary calls (Add, Remove).
    /// Enumeration is safe while other threads change it.
    /// </summary>
    public class GarsaliaThreadSafeDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
    {
        public GarsaliaThreadSafeDictionary()
        {
        }

        public GarsaliaThreadSafeDictionary(IEnumerable<KeyValuePair<TKey, TValue>> items)
            : base(items)
        {
        }

        /// <summary>Overridable lookup; subclasses may supply defaults for missing keys.</summary>
        public new virtual bool TryGetValue(TKey key, out TValue value) => base.TryGetValue(key, out value);

        public new virtual TValue this[TKey key]
        {
            get => base[key];
            set => base[key] = value;
        }

        /// <summary>Adds the entry; throws like Dictionary.Add when the key is already present.</summary>
        public void Add(TKey key, TValue value)
        {
            if (!TryAdd(key, value))
            {
                throw new ArgumentException("An item with the same key has already been added: " + key, nameof(key));
            }
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        /// <summary>Removes the entry with the key; false when it was not present.</summary>
        public bool Remove(TKey key) => TryRemove(key, out _);

        /// <summary>Adds the entry unless the key is present; false when it was.</summary>
        public bool SafeAdd(TKey key, TValue value) => TryAdd(key, value);

        /// <summary>Removes the entry if present; false when it was not.</summary>
        public bool SafeRemove(TKey key) => TryRemove(key, out _);

        /// <summary>Takes the value out: gets it and removes the key in one step.</summary>
        public bool TryGetValueAndRemoveKey(TKey key, out TValue value) => TryRemove(key, out value);

        /// <summary>Adds or overwrites all the entries.</summary>
        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
            {
                this[item.Key] = item.Value;
            }
        }

        public void RemoveRange(IEnumerable<TKey> keys)
        {
            foreach (var key in keys)
            {
                TryRemove(key, out _);
            }
        }

        /// <summary>The object to lock on when several operations must be atomic together.</summary>
        public object GetLockObject() => this;
    }
}
