// Stand-in for PrizMetrik.GdtAnalysis.GdtEllipse (a measured ellipse feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtEllipse : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual ellipse; null until evaluated.</summary>
        public GeoEllipse GetActEllipse() => null;
    }
}
