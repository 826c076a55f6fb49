// Stand-in for Prism.Navigation.Regions.ItemsControlRegionAdapter of Prism.
using System.Windows.Controls;

namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Shows every view of an all-active region as an item of the control.
    /// </summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion() => new AllActiveRegion();
    }
}
