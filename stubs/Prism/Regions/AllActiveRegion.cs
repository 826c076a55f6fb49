// Stand-in for Prism.Navigation.Regions.AllActiveRegion of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A region whose views are all active from the moment they are added.
    /// </summary>
    public class AllActiveRegion : Region
    {
        public override void Add(object view)
        {
            base.Add(view);
            base.Activate(view);
        }

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException("A view of an all-active region cannot be deactivated.");
        }
    }
}
