// Stand-in for Prism.Navigation.Regions.Behaviors.RegionMemberLifetimeBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Removes a deactivated view from the region when it (or its view model) says not to keep it alive.
    /// </summary>
    public class RegionMemberLifetimeBehavior : RegionBehavior
    {
        public const string BehaviorKey = "RegionMemberLifetimeBehavior";

        protected override void OnAttach()
        {
            Region.ActiveViews.CollectionChanged += (s, e) =>
            {
                foreach (var view in e.OldItems?.Cast<object>().ToList() ?? new List<object>())
                {
                    var lifetime = view as IRegionMemberLifetime ?? (view as FrameworkElement)?.DataContext as IRegionMemberLifetime;
                    if (lifetime?.KeepAlive == false && Region.Views.Contains(view))
                    {
                        Region.Remove(view);
                    }
                }
            };
        }
    }
}
