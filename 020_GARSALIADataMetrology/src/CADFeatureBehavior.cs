/*
 * Measures points and clouds against the whole CAD geometry of a CADFeatureToy nominal. The
 * extracted points are projected as they are, with no plane flattening and no copies. HasSurface
 * is true, so the base class applies Gaussian surface filtering and re-projection when the
 * settings enable it. The Blur schema is 1; the base deserializer reads this type's saved schema
 * to decide how to load older data.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology;

[Blur("CADFeatureBehavior", 1)]
public class CADFeatureBehavior : CADBehaviorBase
{
    public CADFeatureBehavior()
    {
        _settings = new CADFeatureBehaviorSettings();
    }

    public CADFeatureBehavior(CADFeatureBehavior other) : base(other) { }

    protected CADFeatureBehavior(BlurSerializer s) : base(s) { }

    public override MetrologyBuildingToy MakeToy() => new CADFeatureToy();
    public override string DescriptiveName => Strings.Surface;
    protected override bool HasSurface => true;
    public CADFeatureBehaviorSettings CadFeatureBehaviorSettings => (CADFeatureBehaviorSettings)Settings;

    protected override string HarvestInputsAndProject(InputBucketContents ib, ref HashSet<INTransform>? contributors, out List<PointToy>? points)
    {
        points = null;
        // Fails unless the nominal is a CADFeatureToy; points stays null in that case.
        if (this.parentConstruction.GetNominal() is not CADFeatureToy featureToy)
        {
            return Strings.Nothing_to_project_to;
        }

        CADToy cadToy = featureToy.GetCADToy();

        points = DataExtractionHelpers.ExtractPointsOrReduciblePoints(ib.AllToys.OfType<PhysicalToy>()).ToList();
        // The surface filter distance, edge filter distance and point limit all come from this
        // behavior's settings.
        var settings = new ProjectionSettings(0.0, CadFeatureBehaviorSettings.SurfaceFilterDistance, true,
                                              CadFeatureBehaviorSettings.EdgeFilterDistance, CadFeatureBehaviorSettings.MaxPointsToUse);
        // No element-path target is passed, so the projection is not limited to particular CAD
        // elements as the curve behavior's is.
        var projTask = new ProjectionTask([cadToy], settings);

        // On failure ProjectionTask keeps its previous value, although points has already been
        // assigned.
        if (!projTask.DoProjection(null, null, points, ib.Clouds, null!))
        {
            return Strings.Point_Projection_Failed;
        }

        contributors = new HashSet<INTransform>();
        foreach (PointToy point in points)
        {
            contributors.UnionWith(point.GetContributors());
        }
        foreach (Cloud c in ib.Clouds)
        {
            contributors.UnionWith(c.GetContributors());
        }

        // Assigned only after a successful projection, as the base class expects.
        this.ProjectionTask = projTask;

        return null;
    }

    public override List<System.Type> ValidGdtCheckTypesForBehavior()
    {
        return base.ValidGdtCheckTypesForBehavior();
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CADFeatureBehavior");
}
