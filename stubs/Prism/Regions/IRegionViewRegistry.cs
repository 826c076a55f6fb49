// Stand-in for Prism.Navigation.Regions.IRegionViewRegistry of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Views registered by region name, made when their region appears.
    /// </summary>
    public interface IRegionViewRegistry
    {
        /// <summary>Raised with the region name and the view's factory when a view is registered.</summary>
        event Action<string, Func<object>> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}
