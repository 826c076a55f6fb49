// Stand-in for PrizMetrik.GdtAnalysis.GdtSphere (a measured sphere feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtSphere : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual sphere; null until evaluated.</summary>
        public GeoSphere GetActSphere() => null;
    }
}
