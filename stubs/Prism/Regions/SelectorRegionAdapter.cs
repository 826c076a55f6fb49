// Stand-in for Prism.Navigation.Regions.SelectorRegionAdapter of Prism.
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Shows the views as the selector's items and keeps the selected item and the active view the same.
    /// </summary>
    public class SelectorRegionAdapter : RegionAdapterBase<Selector>
    {
        public SelectorRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, Selector regionTarget)
        {
            // Any ItemsSource the selector already has is replaced here; Prism throws
            // InvalidOperationException when the selector already has one.
            regionTarget.ItemsSource = region.Views;
            region.ActiveViews.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    regionTarget.SelectedItem = e.NewItems[0];
                }
            };
            regionTarget.SelectionChanged += (s, e) =>
            {
                foreach (var removed in e.RemovedItems.Cast<object>().Where(region.ActiveViews.Contains))
                {
                    region.Deactivate(removed);
                }
                foreach (var added in e.AddedItems.Cast<object>().Where(region.Views.Contains))
                {
                    region.Activate(added);
                }
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }
}
