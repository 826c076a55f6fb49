// Stand-in for PrizMetrik.GdtAnalysis.GdtAxis (a measured axis (line) feature).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtAxis : GdtFeature, IMeasurePoints
    {
        public ProbePointCollection ProbePoints { get; private set; } = new ProbePointCollection();
        public void SetProbePoints(ProbePointCollection points) => ProbePoints = points;
        /// <summary>The fitted actual axis (line); null until evaluated.</summary>
        public GeoLine GetActLine() => null;
    }
}
