// Stand-in for PrizMetrik.GdtAnalysis.ProbePointCollection (measured points of a feature).
namespace PrizMetrik.GdtAnalysis
{
    public class ProbePointCollection : List<ProbePoint>
    {
    }
}
