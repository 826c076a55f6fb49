/*
 * Plain enum; Unknown comes first, so it is the value of any unset field of this type.
 */
namespace GARSALIA.Enterprise.Models
{
    /// <summary>Geometry kind of an uploaded feature.</summary>
    public enum MeasurementFeatureType
    {
        Unknown,
        Point,
        Line,
        Plane,
        Circle,
        Ellipse,
        Slot,
        Rectangle,
        Torus,
        Cone,
        Cylinder,
        Sphere
    }
}
