using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UiCollectionManager;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.UiCollection
{
    /// <summary>
    /// A class that keeps a UiCollection synchronized with an underlying
    /// collection of objects.
    /// </summary>
    /// <typeparam name="T">Class of objects in the underlying collection</typeparam>
    public class UiCollectionManager<T> : IUiCollectionManager<T>
    {
        /// <summary>
        /// A list of raised Data objects, mined from the current <see cref="IUiCollectionManager{T}.ItemProvider"/>.
        /// </summary>
        public IAsyncObservableCollection<T> Items { get; }

        private IItemProvider<T> ItemProvider
        {
            get => _itemProvider;
            set
            {
                // The old subscription is disposed first so the previous provider's updates can no
                // longer refresh this collection.
                _listenToChanges?.Dispose();
                _itemProvider = value;
                _listenToChanges = value?.ObserveUpdatedEvent()
                    .Sample(TimeSpan.FromMilliseconds(20))
                    .ObserveOn(_scheduler)
                    .Subscribe(_ => UpdateUiCollection());
                // The collection is refreshed at once so it reflects the new provider without
                // waiting for an update event; a null provider gives an empty list.
                UpdateUiCollection();
            }
        }

        /// calling Filter = null; will clear the filter
        protected Func<T, bool> Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                UpdateUiCollection();
            }
        }

        // Instead of creating locks for individual collections, use this, to avoid the overhead of adding locks
        // when many collections are created - i.e when Data Summary is open
        private readonly object _simpleLock = new object();

        private readonly IEqualityComparer<T> _comparer;
        private readonly IScheduler _scheduler;

        private IItemProvider<T> _itemProvider;
        private IItemProvider<T> _lastProvider;
        private Func<T, bool> _filter;
        private IDisposable _listenToChanges;

        public UiCollectionManager(IItemProvider<T> initialProvider, IEqualityComparer<T> comparer,
            IScheduler scheduler = null)
        {
            Items = AsyncObservableCollection.Create<T>();
            _comparer = comparer;
            // With no scheduler given, updates run on the thread that raised the event.
            _scheduler = scheduler ?? Scheduler.Immediate;
            ItemProvider = initialProvider;
        }

        /// <summary>
        /// Only gathers 'new' objects from the <see cref="IUiCollectionManager{T}.ItemProvider"/>, updating the UI collection if needed.
        /// </summary>
        private void UpdateUiCollection()
        {
            lock (_simpleLock)
            {
                var provider = ItemProvider;
                IList<T> source = provider?.GetCurrentItems() ?? new List<T>();

                IList<T> targetAfterFilter = source;
                if (_filter != null)
                {
                    targetAfterFilter = source.Where(_filter).ToList();
                }

                // A provider change is passed on so the sync step knows the previous contents came
                // from a different source.
                var hasNewProvider = provider != _lastProvider;

                if (!Items.NeedToSynchronizeCalculateOperations(targetAfterFilter, _comparer, hasNewProvider,
                            out var operations))
                {
                    // When the current contents already match, the UI collection is left
                    // untouched.
                    return;
                }

                using (Items.PauseCollectionUiUpdates)
                {
                    Items.SynchronizeCollection(operations);
                    // The provider is recorded only after a sync has actually been applied.
                    _lastProvider = provider;
                }
            }
        }

        #region IDisposable

        public void Dispose() => _listenToChanges?.Dispose();

        #endregion
    }
}
