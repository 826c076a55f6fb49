// Stand-in for Prism.Navigation.Regions.Region of Prism.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Ioc;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A region in which any number of its views can be active.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new();
        private readonly ObservableCollection<object> _activeViews = new();
        private object _context;
        private IRegionManager _regionManager;
        private IRegionNavigationService _navigationService;

        public Region()
        {
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_activeViews);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any name can be set here, any number of times; Prism throws when the name is null or
        /// empty, or is changed after it was set.
        /// </summary>
        public string Name { get; set; }

        public IViewsCollection Views { get; }

        public IViewsCollection ActiveViews { get; }

        public IDictionary<string, IRegionBehavior> Behaviors { get; } = new Dictionary<string, IRegionBehavior>();

        public object Context
        {
            get => _context;
            set => SetProperty(ref _context, value);
        }

        public IRegionManager RegionManager
        {
            get => _regionManager;
            set => SetProperty(ref _regionManager, value);
        }

        /// <summary>Resolved from the container the first time it is needed.</summary>
        public IRegionNavigationService NavigationService
        {
            get
            {
                if (_navigationService == null)
                {
                    _navigationService = ContainerLocator.Container.Resolve<IRegionNavigationService>();
                    _navigationService.Region = this;
                }
                return _navigationService;
            }
        }

        public virtual void Add(object view)
        {
            if (_views.Contains(view))
            {
                throw new InvalidOperationException($"The view is already in the {Name} region.");
            }
            _views.Add(view);
        }

        public virtual void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException($"The view is not in the {Name} region.", nameof(view));
            }
            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException($"The view is not in the {Name} region.", nameof(view));
            }
            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
        }

        /// <summary>
        /// A view that is not in the region is ignored here, unlike Prism, which throws
        /// ArgumentException for it.
        /// </summary>
        public virtual void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }

        public void RequestNavigate(Uri target) => NavigationService.RequestNavigate(target);

        private void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
