namespace GARSALIA.Core
{
    /// <summary>
    /// Flags describing which per-point data a cloud carries and how it was made. Several names are
    /// aliases of the same bit (e.g. <see cref="Directions"/> and <see cref="HasNormals"/>).
    /// </summary>
    [Flags]
    public enum CloudMetadata : ushort
    {
        None = 0,
        HasDirections = 1 << 0,
        HasIntensities = 1 << 1,
        HasErrors = 1 << 2,
        HasQualities = 1 << 3,
        HasBoundays = 1 << 4,
        HasColor = 1 << 5,
        Origin = 1 << 6,
        ScanLines = 1 << 7,
        TransformedScanline = 1 << 8,
        EdgeMode = 1 << 9,
        IgnoreErrors = 1 << 10,
        Volume = 1 << 11,
        ZPlanar = 1 << 12,

        Directions = HasDirections,
        ContainsDirections = HasDirections,
        HasNormals = HasDirections,
        Normals = HasDirections,
        Intensities = HasIntensities,
        Errors = HasErrors,
        Qualities = HasQualities,
        HasBoundary = HasBoundays,
        HasEdges = HasBoundays,
        Boundary = HasBoundays,
        Boundaries = HasBoundays,
        BoundaryIndices = HasBoundays,
        HasColors = HasColor
    }
}
