// Stand-in for Prism.Navigation.Regions.IRegionNavigationJournalEntry of Prism.
namespace Prism.Navigation.Regions
{
    /// <summary>
    /// One navigation of a region's journal.
    /// </summary>
    public interface IRegionNavigationJournalEntry
    {
        Uri Uri { get; set; }
    }
}
