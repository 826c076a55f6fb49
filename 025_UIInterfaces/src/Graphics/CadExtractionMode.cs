#pragma warning disable CS1591 // doesn't require comments on public methods and types
namespace UI.Interfaces.Graphics
{
    /// <summary>
    /// Kinds of result a CAD extraction can produce.
    /// </summary>
    public enum CadExtractionMode
    {
        PrimitiveGeometry,
        SurfacePoints,
        EdgePoints,
        NominalGeometryFromPoints,
        GeneralSurface,
        EdgeCurve,
        Centroid,
        SymCAD
    }
}
