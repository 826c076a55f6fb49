namespace GARSALIA.Enterprise.Models
{
    /// <summary>Units of a dimension; names match the length and angle unit names.</summary>
    public enum MeasurementUnitsType
    {
        Unknown,
        Millimeters,
        Inches,
        Meters,
        Centimeters,
        Microns,
        Feet,
        Yards,
        Degrees,
        Radians,
        Milliradians,
        Arcseconds,
        Arcminutes,
        Gons
    }
}
