// Stand-in for PrizMetrik.GdtAnalysis.GdtActualNominal (actual or nominal geometry).
namespace PrizMetrik.GdtAnalysis
{
    public enum GdtActualNominal
    {
        Actual,
        Nominal
    }
}
