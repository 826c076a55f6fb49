// Stand-in for Prism.Navigation.Regions.RegionNavigationService of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// Loads the target view, activates it and records the navigation in the journal.
    /// </summary>
    public class RegionNavigationService : IRegionNavigationService
    {
        private readonly IRegionNavigationContentLoader _contentLoader;

        public RegionNavigationService(IRegionNavigationContentLoader contentLoader, IRegionNavigationJournal journal)
        {
            _contentLoader = contentLoader;
            Journal = journal;
            Journal.NavigationTarget = this;
        }

        public IRegion Region { get; set; }

        public IRegionNavigationJournal Journal { get; }

        public void RequestNavigate(Uri target)
        {
            var view = _contentLoader.LoadContent(Region, target);
            Region.Activate(view);
            Journal.RecordNavigation(new RegionNavigationJournalEntry { Uri = target });
        }
    }
}
