// Stand-in for PrizMetrik.GdtAnalysis.GdtLineProfile (line profile).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtLineProfile : GdtWithDatums
    {
        public double OuterToleranceValue { get; set; }
        public double CrossSectionCriteria { get; set; }

        /// <summary>Direction of a planar tolerance zone; a zero vector leaves it to the engine.</summary>
        public GeoUnitVector PlanarZoneVector { get; private set; }
        public void SetPlanarZoneVector(GeoUnitVector direction) => PlanarZoneVector = direction;
    }
}
