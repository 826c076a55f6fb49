// Stand-in for PrizMetrik.GdtAnalysis.GdtStraightness (straightness).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtStraightness : GdtAnnotation
    {
        public enum GdtStraightnessZoneType
        {
            Spread,
            SpreadCylindrical
        }

        public GdtStraightnessZoneType ZoneType { get; set; }
        public GdtMCM Modifier { get; set; }
        public double CrossSectionCriteria { get; set; }
        public bool PerUnitLength { get; set; }
        public double PerUnitLengthDistance { get; set; }
        public double PerUnitLengthStepOverPercent { get; set; }

        /// <summary>Direction of a planar tolerance zone; a zero vector leaves it to the engine.</summary>
        public GeoUnitVector PlanarZoneVector { get; private set; }
        public void SetPlanarZoneVector(GeoUnitVector direction) => PlanarZoneVector = direction;
    }
}
