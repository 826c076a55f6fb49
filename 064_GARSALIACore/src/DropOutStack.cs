/*
 * A fixed ring buffer. _top is the slot the next Push writes and _count the number of live items,
 * capped at capacity. A full stack is overwritten from its oldest slot. Pop and GetAllItems walk
 * backwards from _top.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// A thread-safe stack of limited capacity: pushing onto a full stack drops the oldest item.
    /// </summary>
    public class DropOutStack<T>
    {
        private readonly T[] _items;
        private readonly object _lock = new object();
        private int _top;
        private int _count;

        public DropOutStack(int capacity)
        {
            _items = new T[capacity];
        }

        public void Push(T item)
        {
            lock (_lock)
            {
                // With capacity 3, pushing A, B, C, D leaves slots [D, B, C], _top 1, _count 3. A
                // is gone.
                _items[_top] = item;
                _top = (_top + 1) % _items.Length;
                _count = Math.Min(_count + 1, _items.Length);
            }
        }

        public int Count
        {
            get { lock (_lock) { return _count; } }
        }

        /// <summary>Removes and returns the newest item.</summary>
        public T Pop()
        {
            lock (_lock)
            {
                if (_count == 0)
                {
                    throw new InvalidOperationException("The stack is empty.");
                }
                // Adding Length before % keeps the index non-negative when _top is 0, since C# %
                // keeps the sign.
                _top = (_top - 1 + _items.Length) % _items.Length;
                var item = _items[_top];
                // The slot is cleared so the array no longer holds the popped item.
                _items[_top] = default;
                _count--;
                return item;
            }
        }

        /// <summary>All items, newest first.</summary>
        public List<T> GetAllItems()
        {
            lock (_lock)
            {
                var result = new List<T>(_count);
                for (int i = 1; i <= _count; i++)
                {
                    // In the example above this yields D, C, B.
                    result.Add(_items[(_top - i + _items.Length) % _items.Length]);
                }
                return result;
            }
        }
    }
}
