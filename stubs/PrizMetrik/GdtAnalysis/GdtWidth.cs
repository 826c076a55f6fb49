// Stand-in for PrizMetrik.GdtAnalysis.GdtWidth (width).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtWidth : GdtDimensionTolerance
    {
    }
}
