// Stand-in for PrizMetrik.GdtAnalysis.GdtPerpendicularity (perpendicularity).
namespace PrizMetrik.GdtAnalysis
{
    public class GdtPerpendicularity : GdtOrientation
    {
    }
}
