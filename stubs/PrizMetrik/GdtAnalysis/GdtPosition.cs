// Stand-in for PrizMetrik.GdtAnalysis.GdtPosition (position).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtPosition : GdtWithDatums
    {
        public enum GdtPositionZoneType
        {
            Planar,
            Diameter,
            SphericalDiameter
        }

        public GdtPositionZoneType ZoneType { get; set; }
        public GdtMCM Modifier { get; set; }
        public double CrossSectionCriteria { get; set; }
        public bool ProjectedZoneEnabled { get; set; }
        public double ProjectedZoneValue { get; set; }

        /// <summary>Direction of a planar tolerance zone; a zero vector leaves it to the engine.</summary>
        public GeoVector PlanarZoneVector { get; private set; }
        public void SetPlanarZoneVector(GeoVector direction) => PlanarZoneVector = direction;
    }
}
