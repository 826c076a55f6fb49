// Stand-in for Prism.Navigation.Regions.Behaviors.DestructibleRegionBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Destroys a view removed from the region, and its view model, when they are destructible.
    /// </summary>
    public class DestructibleRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "IDestructibleRegionBehavior";

        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += (s, e) =>
            {
                foreach (var view in e.OldItems?.Cast<object>() ?? Enumerable.Empty<object>())
                {
                    ((view as FrameworkElement)?.DataContext as IDestructible)?.Destroy();
                    (view as IDestructible)?.Destroy();
                }
            };
        }
    }
}
