// Stand-in for PrizMetrik.GdtAnalysis.GdtPlane (a measured plane feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtPlane : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual plane; null until evaluated.</summary>
        public GeoPlane GetActPlane() => null;
    }
}
