// Stand-in for PrizMetrik.GdtAnalysis.GdtCylindricity (cylindricity).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtCylindricity : GdtAnnotation
    {
    }
}
