// Stand-in for Prism.Navigation.Regions.Behaviors.ClearChildViewsRegionBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// When the region leaves its region manager, clears the region manager set on its views.
    /// </summary>
    public class ClearChildViewsRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "ClearChildViews";

        protected override void OnAttach()
        {
            Region.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IRegion.RegionManager) && Region.RegionManager == null)
                {
                    foreach (var view in Region.Views.OfType<DependencyObject>())
                    {
                        view.ClearValue(RegionManager.RegionManagerProperty);
                    }
                }
            };
        }
    }
}
