// Stand-in for PrizMetrik.GdtAnalysis.GdtCircularity (circularity).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCircularity : GdtAnnotation
    {
        public double CrossSectionCriteria { get; set; }
    }
}
