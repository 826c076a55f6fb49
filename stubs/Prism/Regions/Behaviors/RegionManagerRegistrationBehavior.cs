// Stand-in for Prism.Navigation.Regions.Behaviors.RegionManagerRegistrationBehavior of Prism.
using System.Windows;
using System.Windows.Media;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Adds the region to the region manager set on its host or the host's nearest ancestor; a host not yet
    /// in a tree is tried again when it loads or when regions are updated.
    /// </summary>
    public class RegionManagerRegistrationBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public const string BehaviorKey = "RegionManagerRegistration";

        public DependencyObject HostControl { get; set; }

        protected override void OnAttach()
        {
            if (TryRegister() || HostControl == null)
            {
                return;
            }
            if (HostControl is FrameworkElement element)
            {
                element.Loaded += OnRetry;
            }
            RegionManager.UpdatingRegions += OnRetry;
        }

        private void OnRetry(object sender, EventArgs e)
        {
            if (TryRegister())
            {
                if (HostControl is FrameworkElement element)
                {
                    element.Loaded -= OnRetry;
                }
                RegionManager.UpdatingRegions -= OnRetry;
            }
        }

        private bool TryRegister()
        {
            for (var node = HostControl; node != null;
                node = LogicalTreeHelper.GetParent(node) ?? (node is Visual ? VisualTreeHelper.GetParent(node) : null))
            {
                if (RegionManager.GetRegionManager(node) is IRegionManager manager)
                {
                    if (Region.RegionManager == null)
                    {
                        manager.Regions.Add(Region);
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
