// Stand-in for Prism.Navigation.Regions.IRegionNavigationJournal of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// The navigation history of a region.
    /// </summary>
    public interface IRegionNavigationJournal
    {
        IRegionNavigationService NavigationTarget { get; set; }

        IRegionNavigationJournalEntry CurrentEntry { get; }

        bool CanGoBack { get; }

        void RecordNavigation(IRegionNavigationJournalEntry entry);

        void GoBack();
    }
}
