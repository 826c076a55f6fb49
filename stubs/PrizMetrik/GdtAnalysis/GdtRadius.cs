// Stand-in for PrizMetrik.GdtAnalysis.GdtRadius (radius).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtRadius : GdtDimensionTolerance
    {
    }
}
