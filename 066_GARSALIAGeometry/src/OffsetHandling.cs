namespace GARSALIA.Geometry
{
    /// <summary>
    /// How the probe offset of a measured point is compensated against a projection target.
    /// </summary>
    public enum OffsetHandling
    {
        None,
        NotApplicable,
        Ignore,
        IgnoreCompensation,
        Planar,
        Radial,
        SurfaceOfRevolution,
        AlongSurfaceNormal,
        InferFromNormals,
        ProjectOnly,
        Cmm,
        AngleOffsetFromPt,
        SpineReference,
        Adjusted,
        Actual,
        AutoLineElimination,
        AreaCompensation
    }
}
