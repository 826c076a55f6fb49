// Stand-in for Prism.Navigation.Regions.IRegionBehavior of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Extra behaviour attached to a region.
    /// </summary>
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }
}
