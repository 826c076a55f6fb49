namespace GARSALIA.Enterprise.Models
{
    /// <summary>Kind of a dimension; names match criteria display names where they can.</summary>
    public enum MeasurementDimensionType
    {
        Custom,
        Point,
        Distance,
        Angle,
        Diameter,
        Radius
    }
}
