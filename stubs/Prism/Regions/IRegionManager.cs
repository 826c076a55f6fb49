// Stand-in for Prism.Navigation.Regions.IRegionManager of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Holds the regions and the views waiting for them.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>The view is added when the region appears (at once if it exists).</summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        IRegionManager AddToRegion(string regionName, object view);
    }
}
