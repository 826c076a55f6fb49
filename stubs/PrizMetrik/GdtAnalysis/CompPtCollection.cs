// Stand-in for PrizMetrik.GdtAnalysis.CompPtCollection (compensated points of a feature).
namespace PrizMetrik.GdtAnalysis
{
    public class CompPtCollection : List<CompPt>
    {
    }
}
