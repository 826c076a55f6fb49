// Stand-in for PrizMetrik.GdtAnalysis.GdtTotalRunout (total runout).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtTotalRunout : GdtWithDatums
    {
    }
}
