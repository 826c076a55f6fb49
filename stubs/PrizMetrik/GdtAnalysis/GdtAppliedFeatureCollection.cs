// Stand-in for PrizMetrik.GdtAnalysis.GdtAppliedFeatureCollection (applied features).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtAppliedFeatureCollection : List<GdtAppliedFeature>
    {
    }
}
