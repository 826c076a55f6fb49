// Stand-in for PrizMetrik.GdtAnalysis.GdtAngularity (angularity).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtAngularity : GdtOrientation
    {
    }
}
