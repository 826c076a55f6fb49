using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace UI.Settings
{
    /// <summary>
    /// An observable collection that may be changed from any thread. Unless
    /// <see cref="NeverOnUiThread"/> is set, changes (and their notifications) run on the UI thread,
    /// i.e. the synchronization context the first collection was created on, so bound views stay
    /// consistent; otherwise they are serialized by a lock.
    /// </summary>
    public class SafeObservableCollection<T> : ObservableCollection<T>
    {
        private static SynchronizationContext _uiContext;
        private readonly object _lock = new object();
        private bool _shutOff;

        public SafeObservableCollection()
        {
            CaptureUiContext();
        }

        public SafeObservableCollection(IEnumerable<T> items)
            : base(items ?? Enumerable.Empty<T>())
        {
            CaptureUiContext();
        }

        private static void CaptureUiContext()
        {
            if (_uiContext == null && SynchronizationContext.Current != null)
            {
                Interlocked.CompareExchange(ref _uiContext, SynchronizationContext.Current, null);
            }
        }

        /// <summary>When true (the default), notifications are raised on the changing thread.</summary>
        public bool NeverOnUiThread { get; set; } = true;

        /// <summary>
        /// While true, no change notifications are raised; switching it back to false raises one
        /// Reset so listeners resynchronize with the whole collection.
        /// </summary>
        public bool ShutOffCollectionChangedEventsOnUiThread
        {
            get => _shutOff;
            set
            {
                if (_shutOff == value)
                {
                    return;
                }
                _shutOff = value;
                if (!value)
                {
                    Change(() =>
                    {
                        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    });
                }
            }
        }

        /// <summary>The lock to hold to make several steps atomic (changes take it when NeverOnUiThread is set).</summary>
        public object GetLockObject() => _lock;

        /// <summary>Adds the item unless it is already contained; false when it was.</summary>
        public bool AddIfNew(T item)
        {
            lock (_lock)
            {
                if (Contains(item))
                {
                    return false;
                }
                Add(item);
                return true;
            }
        }

        public void RemoveRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Remove(item);
            }
        }

        /// <summary>Adds all items.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item) => Change(() => base.InsertItem(index, item));

        protected override void RemoveItem(int index) => Change(() => base.RemoveItem(index));

        protected override void SetItem(int index, T item) => Change(() => base.SetItem(index, item));

        protected override void MoveItem(int oldIndex, int newIndex) => Change(() => base.MoveItem(oldIndex, newIndex));

        protected override void ClearItems() => Change(() => base.ClearItems());

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (!_shutOff)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_shutOff)
            {
                base.OnPropertyChanged(e);
            }
        }

        /// <summary>
        /// Runs a change (and so its notifications): on the UI thread unless NeverOnUiThread is set
        /// (changes are serialized by that thread), otherwise under the lock.
        /// </summary>
        private void Change(Action change)
        {
            var ui = _uiContext;
            if (NeverOnUiThread || ui == null)
            {
                lock (_lock) { change(); }
            }
            else if (SynchronizationContext.Current == ui)
            {
                change();
            }
            else
            {
                ui.Send(_ => change(), null);
            }
        }
    }
}
