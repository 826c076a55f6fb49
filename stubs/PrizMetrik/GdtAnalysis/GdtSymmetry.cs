// Stand-in for PrizMetrik.GdtAnalysis.GdtSymmetry (symmetry).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtSymmetry : GdtWithDatums
    {
        public GdtMCM Modifier { get; set; }
        public double OpposedCriteria { get; set; }
        /// <summary>Direction across the symmetry zone.</summary>
        public GeoUnitVector ZoneDirection { get; private set; }
        public void SetZoneDirection(GeoUnitVector direction) => ZoneDirection = direction;
    }
}
