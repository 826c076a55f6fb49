// Stand-in for Prism.Navigation.Regions.Behaviors.DelayedRegionCreationBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Makes the region named on a control through the adapter mapped for it, once the control is loaded
    /// (or when regions are updated).
    /// </summary>
    public class DelayedRegionCreationBehavior
    {
        private readonly RegionAdapterMappings _regionAdapterMappings;
        private bool _created;

        public DelayedRegionCreationBehavior(RegionAdapterMappings regionAdapterMappings)
        {
            _regionAdapterMappings = regionAdapterMappings;
        }

        public DependencyObject TargetElement { get; set; }

        public void Attach()
        {
            if (TargetElement is FrameworkElement { IsLoaded: false } element)
            {
                element.Loaded += OnCreate;
                RegionManager.UpdatingRegions += OnCreate;
                return;
            }
            TryCreateRegion();
        }

        private void OnCreate(object sender, EventArgs e)
        {
            if (TargetElement is FrameworkElement element)
            {
                element.Loaded -= OnCreate;
            }
            RegionManager.UpdatingRegions -= OnCreate;
            TryCreateRegion();
        }

        private void TryCreateRegion()
        {
            var regionName = RegionManager.GetRegionName(TargetElement);
            if (!_created && regionName != null)
            {
                _created = true;
                // Adapter errors surface here exactly as thrown, whereas Prism wraps them in a
                // RegionCreationException that names the region.
                _regionAdapterMappings.GetMapping(TargetElement.GetType()).Initialize(TargetElement, regionName);
            }
        }
    }
}
