/*
 * Geometry type that holds a template geometry and an optional override, each copied by the copy
 * constructor. Scaling does nothing, ProjectPoints returns null and the offset compensation method
 * is the enum default.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT;

public class GDTGeomTemplate : GeometryBase
{
    /// <summary>
    /// Both scale overrides are empty, so TemplateGeom and GeomOverride keep their values when
    /// scaled.
    /// </summary>
    public override void ScaleLength(double s)
    {
    }

    public override void ScaleAngle(double s)
    {
    }

    public GeometryBase? TemplateGeom { get; set; }
    public GeometryBase? GeomOverride { get; set; }
    public GDTGeomTemplate() : base()
    {
    }

    public GDTGeomTemplate(GDTGeomTemplate rhs)
    {
        TemplateGeom = rhs.TemplateGeom?.MakeCopy();
        GeomOverride = rhs.GeomOverride?.MakeCopy();
    }

    /// <summary>
    /// Always returns null, whatever points are given.
    /// </summary>
    public override IList<PointAndNormal>? ProjectPoints(List<NVector3> measuredPts, List<NVector3f>? measuredDirsPartToInst, CancellationToken cancelToken = default)
    {
        return null;
    }

    public override OffsetHandling OffsetCompensationMethod => default;

}
