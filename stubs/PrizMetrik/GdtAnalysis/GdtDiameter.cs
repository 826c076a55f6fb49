// Stand-in for PrizMetrik.GdtAnalysis.GdtDiameter (diameter).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtDiameter : GdtDimensionTolerance
    {
    }
}
