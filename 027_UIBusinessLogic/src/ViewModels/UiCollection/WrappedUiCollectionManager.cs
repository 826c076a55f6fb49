using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using UI.Interfaces;
using UI.Interfaces.UiCollectionManager;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.UiCollection
{
    /// <summary>
    /// A class that keeps <see cref="UiCollectionManager{T}"/> synchronized with an underlying
    /// collection of objects that have to be wrapped before they can be consumed by the UI.
    /// </summary>
    public class WrappedUiCollectionManager<TUnwrapped, TWrapped> : UiCollectionManager<TWrapped>
    {
        public WrappedUiCollectionManager(IItemProvider<TUnwrapped> itemProvider, IWrapObject<TUnwrapped, TWrapped> wrapper,
            IScheduler scheduler = null, Func<IEnumerable<TWrapped>, IEnumerable<TWrapped>> orderBy = null)
            : base(new WrappedItemProvider(itemProvider, wrapper, orderBy), new WrappedEqualityComparer(wrapper), scheduler)
        {

        }

        /// <summary>
        /// A class that transforms unwrapped objects to wrapped objects using
        /// a <see cref="IWrapObject{TUnwrapped,TWrapped}"/>
        /// </summary>
        private class WrappedItemProvider : IItemProvider<TWrapped>
        {
            private readonly IItemProvider<TUnwrapped> _sourceProvider;
            private readonly IWrapObject<TUnwrapped, TWrapped> _wrapper;
            private readonly Func<IEnumerable<TWrapped>, IEnumerable<TWrapped>> _orderBy;

            public WrappedItemProvider(IItemProvider<TUnwrapped> sourceProvider, IWrapObject<TUnwrapped, TWrapped> wrapper, Func<IEnumerable<TWrapped>, IEnumerable<TWrapped>> orderBy)
            {
                _sourceProvider = sourceProvider;
                _wrapper = wrapper;
                _orderBy = orderBy;
                // The provider stays subscribed to the source until Dispose is called.
                _sourceProvider.Updated += OnSourceUpdated;
            }

            /// <inheritdoc/>
            public IList<TWrapped> GetCurrentItems()
            {
                // Every call wraps every source item again, so wrappers are new objects each time;
                // identity is settled by the comparer.
                var wrapped = _sourceProvider.GetCurrentItems().Select(_wrapper.Wrap);
                if (_orderBy != null)
                {
                    // The ordering is applied to the wrapped items, after wrapping and before the
                    // list is materialised.
                    wrapped = _orderBy(wrapped);
                }

                return wrapped.ToList();
            }

            #region IItemProvider

            /// <inheritdoc/>
            public event EventHandler? Updated;
            #endregion

            private void OnSourceUpdated(object? sender, EventArgs e)
            {
                // The event is raised with this provider as sender, so listeners see the wrapped
                // provider rather than the source.
                Updated?.Invoke(this, e);
            }

            public void Dispose()
            {
                _sourceProvider.Updated -= OnSourceUpdated;
            }
        }

        /// <summary>
        /// A comparer for objects that have a wrapper. Uses the underlying data
        /// to compare.
        /// </summary>
        private class WrappedEqualityComparer : IEqualityComparer<TWrapped>
        {
            /// <summary>
            /// The wrapper used to unwrap the objects and to compare their underlying data.
            /// </summary>
            private readonly IWrapObject<TUnwrapped, TWrapped> _wrapper;

            /// <summary>
            /// Constructor to create the <see cref="IEqualityComparer{T}"/> based off of
            /// the underlying data provided by the wrapper.
            /// </summary>
            public WrappedEqualityComparer(IWrapObject<TUnwrapped, TWrapped> wrapper)
            {
                _wrapper = wrapper;
            }

            /// <inheritdoc />
            public bool Equals(TWrapped x, TWrapped y)
            {
                // Two nulls count as equal and a null never equals a non-null, so Unwrap is never
                // called with null.
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                var unwrappedx = _wrapper.Unwrap(x);
                var unwrappedy = _wrapper.Unwrap(y);
                return _wrapper.UnwrappedComparer.Equals(unwrappedx, unwrappedy);
            }

            /// <inheritdoc />
            public int GetHashCode(TWrapped obj)
            {
                if (obj == null)
                {
                    // Null hashes to 0, which agrees with Equals treating all nulls as equal.
                    return 0;
                }

                var unwrapped = _wrapper.Unwrap(obj);
                // The hash comes from the same comparer that Equals uses, keeping equal items in
                // the same hash bucket.
                return _wrapper.UnwrappedComparer.GetHashCode(unwrapped);
            }
        }
    }
}
