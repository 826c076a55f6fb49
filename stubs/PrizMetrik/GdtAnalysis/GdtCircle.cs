// Stand-in for PrizMetrik.GdtAnalysis.GdtCircle (a measured circle feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtCircle : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual circle; null until evaluated.</summary>
        public GeoCircle GetActCircle() => null;
    }
}
