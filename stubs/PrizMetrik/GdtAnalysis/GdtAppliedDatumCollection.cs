// Stand-in for PrizMetrik.GdtAnalysis.GdtAppliedDatumCollection (datum references of one order).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtAppliedDatumCollection : List<GdtAppliedDatum>
    {
    }
}
