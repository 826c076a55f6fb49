// Stand-in for PrizMetrik.GdtAnalysis.GdtCircularRunout (circular runout).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCircularRunout : GdtWithDatums
    {
        public double CrossSectionCriteria { get; set; }
    }
}
