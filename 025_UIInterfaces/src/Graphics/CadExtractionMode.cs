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
        All,
        Auto,
        BestSubCurve,
        CadEdgePoints,
        CadGeneralSurface,
        CadSurfacePoints,
        Centroid,
        ConnectedEdgesWithSlotSearch,
        ConnectedFace,
        Curve,
        Cylinder,
        Edges,
        HitPoint,
        Marker,
        ModelPoint,
        NodalPoint,
        Plane,
        PluginFeature,
        Point,
        PointCloud,
        ReferenceLocator,
        Sphere,
        SurfacePrimitive,
        SymCAD,
        Tess,
        ToPlane,
        Truncated,
        Vertices,
        WholeElement,
        Dimension,
        EdgePoint = EdgePoints
    }
}
