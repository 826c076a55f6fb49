using System;
using System.Collections.Generic;

namespace UI.Interfaces
{
    /// <summary>
    /// Makes a list of wrappers mirror a list of unwrapped items: wrappers whose unwrapped value is
    /// no longer present are removed (and disposed if asked), missing ones are created with the
    /// wrapper and appended. Existing wrappers are kept; the order is not changed.
    /// </summary>
    public class DifferingCollectionTypesSynchronizer<TWrapped, TUnwrapped>
    {
        private readonly IList<TWrapped> _wrapped;
        private readonly IList<TUnwrapped> _unwrapped;
        private readonly IWrapObject<TUnwrapped, TWrapped> _wrapper;
        private readonly bool _disposeUnused;

        public DifferingCollectionTypesSynchronizer(IList<TWrapped> wrappedItems, IList<TUnwrapped> unwrappedItems,
            IWrapObject<TUnwrapped, TWrapped> wrapper, bool disposeUnused)
        {
            _wrapped = wrappedItems;
            _unwrapped = unwrappedItems;
            _wrapper = wrapper;
            _disposeUnused = disposeUnused;
        }

        /// <summary>The wrappers created by the last <see cref="Run"/>, keyed by the item they wrap.</summary>
        public Dictionary<TUnwrapped, TWrapped> WrappedElements { get; private set; } = new Dictionary<TUnwrapped, TWrapped>();

        public void Run()
        {
            var comparer = _wrapper.UnwrappedComparer ?? EqualityComparer<TUnwrapped>.Default;
            var wanted = new HashSet<TUnwrapped>(_unwrapped, comparer);
            var present = new HashSet<TUnwrapped>(comparer);
            for (int i = _wrapped.Count - 1; i >= 0; i--)
            {
                var item = _wrapped[i];
                var key = _wrapper.Unwrap(item);
                if (wanted.Contains(key) && present.Add(key))
                {
                    continue;
                }
                _wrapped.RemoveAt(i);
                if (_disposeUnused && item is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            WrappedElements = new Dictionary<TUnwrapped, TWrapped>(comparer);
            foreach (var item in _unwrapped)
            {
                if (present.Add(item))
                {
                    var wrapped = _wrapper.Wrap(item);
                    WrappedElements[item] = wrapped;
                    _wrapped.Add(wrapped);
                }
            }
        }
    }
}
