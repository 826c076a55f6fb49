// Stand-in for DryIoc.ImTools.Ref<T> of DryIoc: a reference swapped atomically.
namespace DryIoc.ImTools
{
    /// <summary>
    /// Holds a value that is replaced as a whole by a compare-and-swap loop.
    /// </summary>
    public sealed class Ref<T> where T : class
    {
        private T _value;

        public Ref(T initialValue = null)
        {
            _value = initialValue;
        }

        public T Value => _value;

        /// <summary>
        /// Replaces the value with the result of <paramref name="getNewValue"/> and returns the old one.
        /// </summary>
        public T Swap(Func<T, T> getNewValue)
        {
            while (true)
            {
                var old = _value;
                if (Interlocked.CompareExchange(ref _value, getNewValue(old), old) == old)
                {
                    return old;
                }
            }
        }
    }
}
