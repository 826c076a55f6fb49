// Stand-in for PrizMetrik.GdtAnalysis.GdtFlatness (flatness).
using PrizMetrik.Geometry;

namespace PrizMetrik.GdtAnalysis
{
    public class GdtFlatness : GdtAnnotation
    {
        public enum GdtPerUnitAreaType
        {
            Rectangle,
            Diameter
        }

        public bool PerUnitArea { get; set; }
        public GdtPerUnitAreaType PerUnitAreaType { get; set; }
        public double PerUnitAreaLength { get; set; }
        public double PerUnitAreaWidth { get; set; }
        public double PerUnitAreaDiameter { get; set; }
        public double PerUnitAreaLengthStepOverPercent { get; set; }
        public double PerUnitAreaWidthStepOverPercent { get; set; }
        /// <summary>Direction of the per-unit rectangle's length.</summary>
        public GeoUnitVector PerUnitAreaLengthDirection { get; private set; }
        public void SetPerUnitAreaLengthDirection(GeoUnitVector direction) => PerUnitAreaLengthDirection = direction;
    }
}
