// Stand-in for Microsoft.Xaml.Behaviors.BehaviorCollection: attaches what is added and detaches what is removed.
// A freezable collection, as the real one is, so that the behaviours set in XAML share their element's
// DataContext and names and their bindings resolve.
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        internal BehaviorCollection(DependencyObject owner)
        {
            AssociatedObject = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; }

        /// <summary>
        /// A reset (Clear) has already dropped the items, so every behaviour still attached here is
        /// detached then.
        /// </summary>
        private readonly List<Behavior> _attached = new();

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var behavior in _attached.Where(b => !Contains(b)).ToList())
            {
                behavior.Detach();
                _attached.Remove(behavior);
            }
            foreach (var behavior in this.Where(b => !_attached.Contains(b)).ToList())
            {
                _attached.Add(behavior);
                behavior.Attach(AssociatedObject);
            }
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection(AssociatedObject);
    }
}
