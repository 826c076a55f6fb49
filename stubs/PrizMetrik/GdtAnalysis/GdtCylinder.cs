// Stand-in for PrizMetrik.GdtAnalysis.GdtCylinder (a measured cylinder feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtCylinder : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual cylinder; null until evaluated.</summary>
        public GeoCylinder GetActCylinder() => null;
    }
}
