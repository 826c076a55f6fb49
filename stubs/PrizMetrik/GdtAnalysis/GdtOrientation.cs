// Stand-in for PrizMetrik.GdtAnalysis.GdtOrientation (orientation checks).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtOrientation : GdtWithDatums
    {
        public enum GdtOrientationZoneType
        {
            Planar,
            Cylindrical
        }

        public GdtOrientationZoneType ZoneType { get; set; }
        public GdtMCM Modifier { get; set; }
        public double CrossSectionCriteria { get; set; }
        public bool ProjectedZoneEnabled { get; set; }
        public double ProjectedZoneValue { get; set; }

        /// <summary>Direction of a planar tolerance zone; a zero vector leaves it to the engine.</summary>
        public GeoVector PlanarZoneVector { get; private set; }
        public void SetPlanarZoneVector(GeoVector direction) => PlanarZoneVector = direction;
    }
}
