// Stand-in for Prism.Navigation.Regions.RegionNavigationJournal of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// A back stack of the region's navigations.
    /// </summary>
    public class RegionNavigationJournal : IRegionNavigationJournal
    {
        private readonly Stack<IRegionNavigationJournalEntry> _backStack = new();
        private bool _goingBack;

        public IRegionNavigationService NavigationTarget { get; set; }

        public IRegionNavigationJournalEntry CurrentEntry { get; private set; }

        public bool CanGoBack => _backStack.Count > 0;

        public void RecordNavigation(IRegionNavigationJournalEntry entry)
        {
            if (CurrentEntry != null && !_goingBack)
            {
                _backStack.Push(CurrentEntry);
            }
            CurrentEntry = entry;
        }

        public void GoBack()
        {
            if (!CanGoBack)
            {
                return;
            }
            _goingBack = true;
            try
            {
                // The entry leaves the stack before the navigation runs, even if the navigation
                // throws; Prism removes it only after the navigation succeeds.
                NavigationTarget.RequestNavigate(_backStack.Pop().Uri);
            }
            finally
            {
                _goingBack = false;
            }
        }
    }
}
