// Stand-in for Prism.Navigation.Regions.Behaviors.SyncRegionContextWithHostBehavior of Prism.
using System.ComponentModel;
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Keeps the region's context and the host control's RegionContext the same, both ways.
    /// </summary>
    public class SyncRegionContextWithHostBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public const string BehaviorKey = "SyncRegionContextWithHost";

        public DependencyObject HostControl { get; set; }

        protected override void OnAttach()
        {
            if (HostControl == null)
            {
                return;
            }
            Region.Context = RegionManager.GetRegionContext(HostControl) ?? Region.Context;
            DependencyPropertyDescriptor.FromProperty(RegionManager.RegionContextProperty, HostControl.GetType())
                .AddValueChanged(HostControl, (s, e) => Region.Context = RegionManager.GetRegionContext(HostControl));
            Region.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IRegion.Context) && RegionManager.GetRegionContext(HostControl) != Region.Context)
                {
                    RegionManager.SetRegionContext(HostControl, Region.Context);
                }
            };
        }
    }
}
