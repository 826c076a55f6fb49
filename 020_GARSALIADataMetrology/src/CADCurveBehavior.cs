/*
 * Measures points and clouds against the CAD curve elements of a CADCurveToy nominal. Before
 * projection, each extracted point is copied, moved onto the first input plane if there is one,
 * and given its source's target offsets and probing direction. The projection runs in curved-edge
 * mode and is limited to the toy's element paths. With no surface, the base class applies no
 * surface filtering. The behavior offers point fitting and cloud fitting.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology;

[Blur("CADCurveBehavior")]
public class CADCurveBehavior : CADBehaviorBase, ISingleInputPlanable
{
    public CADCurveBehavior()
    {
        _settings = new CADCurveBehaviorSettings();
    }

    public CADCurveBehavior(CADCurveBehavior other) : base(other) { }

    protected CADCurveBehavior(BlurSerializer s) : base(s) { }

    public override MetrologyBuildingToy MakeToy() => new CADCurveToy();
    public override string DescriptiveName => Strings.Curve;
    protected override bool HasSurface => false;
    /// <summary>
    /// A new set is created on each access, unlike the shared set in the base class.
    /// </summary>
    public override HashSet<ConstructionMethod> AvailableConstructionMethods => [ConstructionMethod.FitToPoints, ConstructionMethod.FitToCloud];
    public CADCurveBehaviorSettings CadCurveBehaviorSettings => (CADCurveBehaviorSettings)Settings;

    protected override string HarvestInputsAndProject(InputBucketContents ib, ref HashSet<INTransform>? contributors, out List<PointToy>? points)
    {
        points = null;
        // Fails unless the nominal is a CADCurveToy; points stays null in that case.
        if (this.parentConstruction.GetNominal() is not CADCurveToy curveToy)
        {
            return Strings.Nothing_to_project_to;
        }

        CADToy cadToy = curveToy.GetCADToy();

        points = DataExtractionHelpers.ExtractPointsOrReduciblePoints(ib.AllToys.OfType<PhysicalToy>()).ToList();

        // Only the first input plane is used. Without one, points are projected from where they
        // were measured.
        BoundedPlane? boundedPlane = ib.Planes.FirstOrDefault()?.BoundedPlaneGeom;

        List<PointToy> projectedPoints = [];
        foreach (PointToy sourcePoint in points)
        {
            // Copies keep the source toys unchanged. Contributors are still gathered from the
            // original points.
            PointToy newPoint = new PointToy(sourcePoint);
            if (boundedPlane != null)
            {
                newPoint.Point = boundedPlane.ProjectPointToPlane(newPoint.Point);
            }
            newPoint.SetTargetOffsets(sourcePoint.GetTargetOffsets());
            newPoint.ProbingDirection = sourcePoint.GetProbingDirection();
            projectedPoints.Add(newPoint);
        }

        var settings = new ProjectionSettings(0.0, this.CadCurveBehaviorSettings.EdgeFilterDistance, false,
                                              0.0, this.CadCurveBehaviorSettings.MaxPointsToUse);


        // Limits the projection to this toy's element paths; duplicate paths collapse into one
        // entry.
        var curveTarget = new Dictionary<CADToy, HashSet<string>> { { cadToy, new HashSet<string>(curveToy.ElementPaths) } };
        var projTask = new ProjectionTask([cadToy], settings, curveTarget);
        projTask.SetCurvedEdgeMode(curveToy.CurveElements);

        // On failure ProjectionTask keeps its previous value, although points has already been
        // assigned.
        if (!projTask.DoProjection(null, null, projectedPoints, ib.Clouds, null!))
        {
            return Strings.Point_Projection_Failed;
        }

        // The union of the transforms of every point and every cloud; shared transforms appear
        // once.
        contributors = new HashSet<INTransform>();
        foreach (PointToy point in points)
        {
            contributors.UnionWith(point.GetContributors());
        }
        foreach (Cloud c in ib.Clouds)
        {
            contributors.UnionWith(c.GetContributors());
        }

        // Assigned only after a successful projection.
        this.ProjectionTask = projTask;
        return null;
    }
}
