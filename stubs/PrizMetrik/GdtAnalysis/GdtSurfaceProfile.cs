// Stand-in for PrizMetrik.GdtAnalysis.GdtSurfaceProfile (surface profile).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtSurfaceProfile : GdtWithDatums
    {
        public double OuterToleranceValue { get; set; }
    }
}
