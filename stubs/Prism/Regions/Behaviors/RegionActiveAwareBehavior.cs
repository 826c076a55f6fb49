// Stand-in for Prism.Navigation.Regions.Behaviors.RegionActiveAwareBehavior of Prism.
using System.Collections;
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Tells active-aware views (and their view models) when they become active or inactive.
    /// </summary>
    public class RegionActiveAwareBehavior : RegionBehavior
    {
        public const string BehaviorKey = "ActiveAware";

        protected override void OnAttach()
        {
            Region.ActiveViews.CollectionChanged += (s, e) =>
            {
                SetActive(e.NewItems, true);
                SetActive(e.OldItems, false);
            };
        }

        /// <summary>
        /// Unlike Prism, the SyncActiveState attribute is ignored, so child views in an active
        /// view's regions stay untouched.
        /// </summary>
        private static void SetActive(IList views, bool isActive)
        {
            foreach (var view in views ?? Array.Empty<object>())
            {
                if (view is IActiveAware aware)
                {
                    aware.IsActive = isActive;
                }
                if ((view as FrameworkElement)?.DataContext is IActiveAware model && model != view)
                {
                    model.IsActive = isActive;
                }
            }
        }
    }
}
