// Stand-in for Prism.Navigation.Regions.Behaviors.BindRegionContextToDependencyObjectBehavior of Prism.
using System.Windows;

namespace Prism.Navigation.Regions.Behaviors
{
    /// <summary>
    /// Gives every view of the region the region's context as its RegionContext.
    /// </summary>
    public class BindRegionContextToDependencyObjectBehavior : RegionBehavior
    {
        public const string BehaviorKey = "ContextToDependencyObject";

        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += (s, e) => SetContext(e.NewItems?.Cast<object>());
            Region.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IRegion.Context))
                {
                    SetContext(Region.Views);
                }
            };
            SetContext(Region.Views);
        }

        /// <summary>
        /// Only one way here: unlike Prism, a view's RegionContext changing is not copied back to
        /// the region.
        /// </summary>
        private void SetContext(IEnumerable<object> views)
        {
            foreach (var view in views?.OfType<DependencyObject>().ToList() ?? new List<DependencyObject>())
            {
                RegionManager.SetRegionContext(view, Region.Context);
            }
        }
    }
}
