// Stand-in for Prism.Navigation.Regions.SingleActiveRegion of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A region with at most one active view: activating one deactivates the other.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.Where(v => v != view).ToList())
            {
                Deactivate(active);
            }
            base.Activate(view);
        }
    }
}
