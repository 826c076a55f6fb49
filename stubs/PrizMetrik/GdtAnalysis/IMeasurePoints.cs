// Stand-in for PrizMetrik.GdtAnalysis.IMeasurePoints (a feature that takes measured points).
namespace PrizMetrik.GdtAnalysis
{
    public interface IMeasurePoints
    {
        void SetProbePoints(ProbePointCollection points);
    }
}
