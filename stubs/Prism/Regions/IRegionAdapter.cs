// Stand-in for Prism.Navigation.Regions.IRegionAdapter of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Makes a region for a kind of control and keeps the control showing the region's views.
    /// </summary>
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }
}
