// Stand-in for Prism.Navigation.Regions.IRegionNavigationService of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Navigates a region to a view by name.
    /// </summary>
    public interface IRegionNavigationService
    {
        IRegion Region { get; set; }

        IRegionNavigationJournal Journal { get; }

        void RequestNavigate(Uri target);
    }
}
