// Stand-in for Prism.Navigation.Regions.IRegionNavigationContentLoader of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Finds or makes the view a navigation asks for.
    /// </summary>
    public interface IRegionNavigationContentLoader
    {
        object LoadContent(IRegion region, Uri target);
    }
}
