namespace GARSALIA.Geometry
{
    /// <summary>
    /// Marks geometry that is a surface (measured by area rather than along a curve).
    /// </summary>
    public interface ISurfaceGeometry
    {
    }
}
