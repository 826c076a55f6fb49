// Stand-in for PrizMetrik.GdtAnalysis.GdtCone (a measured cone feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtCone : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual cone; null until evaluated.</summary>
        public GeoCone GetActCone() => null;
    }
}
