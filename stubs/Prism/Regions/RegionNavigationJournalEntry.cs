// Stand-in for Prism.Navigation.Regions.RegionNavigationJournalEntry of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// One navigation of a region's journal.
    /// </summary>
    public class RegionNavigationJournalEntry : IRegionNavigationJournalEntry
    {
        public Uri Uri { get; set; }

        public override string ToString() => Uri?.ToString() ?? base.ToString();
    }
}
