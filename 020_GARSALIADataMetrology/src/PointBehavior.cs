/*
 * Builds point results for a geometry construction. DoConstructionMethod switches on the chosen
 * construction method, reads its inputs from InputBucketContents, returns a new PointToy, and
 * gathers the contributors of the inputs it uses. The fit methods average the collected points,
 * first projecting them onto the first plane when the result is not nominal.
 * CreateErrorVectorGroup then stores each point's distance from that average as error statistics
 * on parentConstruction and, when that output is enabled, as a vector group. The cloud-extraction
 * overrides supply a PointExtraction, refuse a cylindric region when the point has no valid
 * normal, and project the extracted point onto a plane. SetOutputToy copies a newly computed point
 * into the existing output toy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting.Geometry;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Schema version 1: files saved with a lower schema get their Origin* criteria renamed to Center*
/// in the serialization constructor.
/// </summary>
[Blur("PointBehavior", 1)]
public class PointBehavior : GeometryBehavior, ISingleInputPlanable
{
    public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;

    /// <summary>
    /// True when SinglePoint is requested explicitly, or when Auto is requested and the last method
    /// was Unknown or SinglePoint. For example, Auto after a FitToPoints run gives false.
    /// </summary>
    public override bool SinglePointMeasurement
    {
        get
        {
            if (DesiredConstructionMethod == ConstructionMethod.SinglePoint)
                return true;
            if (DesiredConstructionMethod == ConstructionMethod.Auto
                && (LastConstructionMethod == ConstructionMethod.Unknown
                    || LastConstructionMethod == ConstructionMethod.SinglePoint))
                return true;

            return false;
        }
    }

    /// <summary>
    /// Also permits the ErrorVectorGroup child, which CreateErrorVectorGroup fills for single-point
    /// and fit constructions.
    /// </summary>
    public override bool AllowOutputType(PrescribedChild type)
    {
        return type == PrescribedChild.ErrorVectorGroup || base.AllowOutputType(type);
    }

    /// <summary>
    /// Returns the same shared static set as AvailableConstructionMethods, so every method the
    /// behavior supports is selectable.
    /// </summary>
    public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;

    public override string DescriptiveName => Strings.Point;

    /// <summary>
    /// Writes the _settings field directly, while the method constructor assigns through the
    /// Settings property.
    /// </summary>
    public PointBehavior()
    {
        _settings = new PointBehaviorSettings();
    }

    //detailed cloning
    public PointBehavior(PointBehavior other) : base(other)
    {
    }

    /// <summary>
    /// Runs the criteria rename only for data saved before schema 1, so newer files keep their
    /// criteria ids as stored.
    /// </summary>
    protected PointBehavior(BlurSerializer s) : base(s)
    {
        if (s.GetSavedSchema(this) < 1)
            ConvertCriteriaIds(CriteriaToBeConverted);
    }

    /// <summary>
    /// Stores the requested method before creating fresh point settings.
    /// </summary>
    public PointBehavior(ConstructionMethod desiredMethod)
    {
        DesiredConstructionMethod = desiredMethod;
        Settings = new PointBehaviorSettings();
    }

    /// <summary>
    /// One static set shared by all instances; the property getters return this object itself, so
    /// any change to it is seen by every PointBehavior.
    /// </summary>
    private static readonly HashSet<ConstructionMethod> _availableConstructionMethods =
        new HashSet<ConstructionMethod>
        {
            ConstructionMethod.Auto,
            ConstructionMethod.FitToPoints,
            ConstructionMethod.FitToCloud,
            ConstructionMethod.ExtractFromCloud,
            ConstructionMethod.SinglePoint,
            ConstructionMethod.ObjectMidPoint,
            ConstructionMethod.LinePlaneIntersection,
            ConstructionMethod.PointProjectedToLine,
            ConstructionMethod.LineLineMutualPerpMidpoint,
            ConstructionMethod.ThreePlaneIntersection,
            ConstructionMethod.PlanarLineLineIntersection,
            ConstructionMethod.EndA,
            ConstructionMethod.EndB
        };

    /// <summary>
    /// Maps the old Origin-based criteria to their Center-based equivalents; used only when loading
    /// data with schema below 1.
    /// </summary>
    private static readonly Dictionary<Criteria, Criteria> CriteriaToBeConverted = new Dictionary<Criteria, Criteria>
    {
        { Criteria.OriginX, Criteria.CenterX },
        { Criteria.OriginY, Criteria.CenterY },
        { Criteria.OriginZ, Criteria.CenterZ },
        { Criteria.OriginMag, Criteria.CenterMag },
        { Criteria.OriginR, Criteria.CenterR },
        { Criteria.OriginTheta, Criteria.CenterTheta }
    };

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PointBehavior");

    //Point specific methods
    public override MetrologyBuildingToy MakeToy()
    {
        return new PointToy();
    }

    /// <summary>
    /// Expects a PointToy (the cast throws otherwise). It builds the extractor from the toy's point
    /// geometry and normal, and names the feature after the parent construction.
    /// </summary>
    protected override GARSALIA.Fitting.Geometry.GeometryExtraction GetGeometryExtraction(PhysicalToy physToy,
        BoundedPlane projectionPlane)
    {
        var ptToy = (PointToy)physToy;
        var extractor = new PointExtraction((PointGeometry)ptToy.GetGeometry(), ptToy.Normal);
        extractor.FeatureName = parentConstruction.Name;
        return extractor;
    }

    /// <summary>
    /// Point extraction does not restrict the cloud to faces.
    /// </summary>
    protected override bool FilterCloudToFaces => false;

    /// <summary>
    /// Fails only in one case: the nominal point has no valid normal and the extraction mode is
    /// Cylindric. Null extraction settings or any other mode pass.
    /// </summary>
    protected override bool DoSpecialCloudExtractionChecks(PhysicalToy nomToy)
    {
        var ptToy = (PointToy)nomToy;
        if (!ptToy.Normal.IsValid())
        {
            var cloudExtractionSettings = TypedSettings.CloudExtractionSettings as PointCloudExtractionSettings;
            if (cloudExtractionSettings?.ExtractionMode == PointCloudExtractionSettings.ExtractionMethods.Cylindric)
            {
                logger.Warn("Must have a point normal in order to use a cylindric extraction region.");
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// When the inputs include a plane, replaces the extracted point with its projection onto the
    /// first plane. The frame's Z axis is kept as the point's direction. The local named normal
    /// holds the point's origin, not a direction.
    /// </summary>
    protected override void DoCustomPostExtractionSteps(GeometryExtraction extractor, InputBucketContents ib)
    {
        var ptGeom = (PointGeometry)extractor.extractedGeometryInWorld;
        var planeGeom = ib.Planes.FirstOrDefault()?.BoundedPlaneGeom;
        if (planeGeom != null)
        {
            var normal = ptGeom.GetOrigin();
            normal = planeGeom.ProjectPointToPlane(normal);
            extractor.extractedGeometryInWorld = new PointGeometry(normal, ptGeom.Frame.GetZAxis());
        }
    }

    /// <summary>
    /// Replaces the caller's contributors set with a new one, then adds the contributors of each
    /// input that the chosen method uses. On a geometric failure it returns null and sets
    /// reasonInvalid. Auto and any method outside the switch reach the throw at the end.
    /// </summary>
    protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents info,
        bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken,
        ref HashSet<INTransform> contributors, out string reasonInvalid)
    {
        reasonInvalid = null;
        contributors = new HashSet<INTransform>();

        switch (method)
        {
            case ConstructionMethod.SinglePoint:
            case ConstructionMethod.ObjectMidPoint:
            case ConstructionMethod.EndA:
            case ConstructionMethod.EndB:
            case ConstructionMethod.LinePlaneIntersection:
            case ConstructionMethod.ThreePlaneIntersection:
            case ConstructionMethod.PointProjectedToLine:
            case ConstructionMethod.LineLineMutualPerpMidpoint:
            case ConstructionMethod.PlanarLineLineIntersection:
            case ConstructionMethod.ExtractFromCloud:

                // Uses only the first point reducible. For a measured (non-nominal) result with a
                // plane available, the point is projected onto that plane and the plane's
                // contributors are added.
                if (method == ConstructionMethod.SinglePoint)
                {
                    var pt = info.PointReducibles[0].GetReduciblePoint();
                    var plane = isNominal ? null : info.Planes.FirstOrDefault();
                    if (plane != null)
                    {
                        pt = plane.BoundedPlaneGeom.ProjectPointToPlane(pt);
                        contributors.UnionWith(plane.GetContributors());
                    }

                    var newPoint = new PointToy();
                    newPoint.Point = pt;
                    var toy = info.PointReducibles[0] as PhysicalToy;
                    if (toy != null)
                    {
                        contributors.UnionWith(toy.GetContributors());
                        // Probing, approach and target offsets are taken over from the input only
                        // when it is itself a PointToy.
                        if (toy is PointToy pointToyInput)
                        {
                            newPoint.ProbingDirection = pointToyInput.GetProbingDirection();
                            newPoint.SetApproachDirection(pointToyInput.GetApproachDirection());
                            newPoint.SetTargetOffsets(pointToyInput.GetTargetOffsets());
                        }
                    }
                    
                    //Single points will internally set the planar offset since it is ignored from the input toys.
                    if (plane != null)
                    {
                        // After projection onto the plane, the planar offset is zeroed, while the
                        // radial part copied from the input is kept.
                        var singleTargetOffsets = newPoint.GetTargetOffsets();
                        singleTargetOffsets.Offset = 0;
                        newPoint.SetTargetOffsets(singleTargetOffsets);
                    }

                    // With a single point that is also the average, the error set holds one item
                    // with distance 0.
                    CreateErrorVectorGroup(new List<NVector3> { pt }, pt, false, info);
                    return newPoint;
                }

                // Takes the midpoint of the first length input. Its contributors are added when it
                // is a PhysicalToy.
                if (method == ConstructionMethod.ObjectMidPoint)
                {
                    var objectFeature = info.Lengths[0];
                    var toy = objectFeature as PhysicalToy;
                    if (toy != null) contributors.UnionWith(toy.GetContributors());

                    var pt = new PointToy();
                    pt.Point = objectFeature.GetMidPoint();
                    return pt;
                }

                // A SlotToy in the first position supplies its cardinal points. Otherwise the
                // first length's endpoints are used. EndA takes the first point and EndB the
                // second.
                if (method == ConstructionMethod.EndA || method == ConstructionMethod.EndB)
                {
                    var sToy = info.AllToys[0];
                    var physToy = sToy as PhysicalToy;
                    if (physToy != null) contributors.UnionWith(physToy.GetContributors());

                    NVector3 end1 = default, end2 = default;
                    var slotToy = sToy as SlotToy;
                    if (slotToy != null)
                        slotToy.SlotGeom.GetCardinalPoints(ref end1, ref end2);
                    else
                        info.Lengths[0].GetEndPoints(out end1, out end2);
                    var pt = method == ConstructionMethod.EndA ? end1 : end2;
                    return new PointToy { Point = pt };
                }

                // Extends the first length into a line through its two endpoints and intersects it
                // with the first plane. The third out value from the factory is not used.
                if (method == ConstructionMethod.LinePlaneIntersection)
                {
                    var line = info.Lengths[0];
                    var plane = info.Planes[0];
                    NVector3 line1, line2;
                    line.GetEndPoints(out line1, out line2);
                    NVector3 pt = default;
                    string msg = null;
                    double dum = 0;
                    if (PointFactory.TryToMakePoint(new Line(line1, line2), plane.BoundedPlaneGeom, ref pt, ref msg, ref dum))
                    {
                        var toy = line as PhysicalToy;
                        if (toy != null) contributors.UnionWith(toy.GetContributors());

                        contributors.UnionWith(plane.GetContributors());

                        var newPoint = new PointToy();
                        newPoint.Point = pt;
                        return newPoint;
                    }

                    reasonInvalid = Strings.Intersection_not_found;
                    return null;
                }

                // Intersects the first three planes. Contributors are added only when an
                // intersection point is found.
                if (method == ConstructionMethod.ThreePlaneIntersection)
                {
                    NVector3 pt = default;
                    string msg = null;
                    if (PointFactory.TryToMakePoint(info.Planes[0].BoundedPlaneGeom,
                            info.Planes[1].BoundedPlaneGeom, info.Planes[2].BoundedPlaneGeom,
                            ref pt, ref msg))
                    {
                        contributors.UnionWith(info.Planes[0].GetContributors());
                        contributors.UnionWith(info.Planes[1].GetContributors());
                        contributors.UnionWith(info.Planes[2].GetContributors());

                        var newPoint = new PointToy();
                        newPoint.Point = pt;
                        return newPoint;
                    }

                    reasonInvalid = Strings.Intersection_not_found;
                    return null;
                }

                // Projects the first point reducible onto the first line's geometry.
                if (method == ConstructionMethod.PointProjectedToLine)
                {
                    var pt = info.PointReducibles[0];
                    var line = info.Lines[0];
                    NVector3 projPt = default;
                    string msg = null;
                    if (PointFactory.TryToMakePoint(pt.GetReduciblePoint(), line.LineGeom, ref projPt, ref msg))
                    {
                        var toy = pt as PhysicalToy;
                        if (toy != null) contributors.UnionWith(toy.GetContributors());

                        contributors.UnionWith(line.GetContributors());

                        var newPoint = new PointToy();
                        newPoint.Point = projPt;
                        return newPoint;
                    }

                    reasonInvalid = Strings.Intersection_not_found;
                    return null;
                }

                // Builds lines through both lengths' endpoints and asks the factory for the point
                // between them along their mutual perpendicular.
                if (method == ConstructionMethod.LineLineMutualPerpMidpoint)
                {
                    var line1 = info.Lengths[0];
                    var line2 = info.Lengths[1];

                    NVector3 pta, ptb;
                    line1.GetEndPoints(out pta, out ptb);

                    NVector3 ptc, ptd;
                    line2.GetEndPoints(out ptc, out ptd);

                    NVector3 pt = default;
                    string msg = null;
                    if (PointFactory.TryToMakePoint(new Line(pta, ptb), new Line(ptc, ptd), ref pt, ref msg))
                    {
                        var toy1 = line1 as PhysicalToy;
                        if (toy1 != null) contributors.UnionWith(toy1.GetContributors());
                        var toy2 = line2 as PhysicalToy;
                        if (toy2 != null) contributors.UnionWith(toy2.GetContributors());

                        var newPoint = new PointToy();
                        newPoint.Point = pt;
                        return newPoint;
                    }

                    reasonInvalid = Strings.Intersection_not_found;
                    return null;
                }

                // Projects both lines into the first plane, then intersects the projected lines.
                // The && chain stops at the first failing step, and every failure reports the same
                // reason.
                if (method == ConstructionMethod.PlanarLineLineIntersection)
                {
                    var line1 = info.Lengths[0];
                    var line2 = info.Lengths[1];
                    NVector3 pt1a, pt1b;
                    NVector3 pt2a, pt2b;
                    line1.GetEndPoints(out pt1a, out pt1b);
                    line2.GetEndPoints(out pt2a, out pt2b);
                    var mline1 = new Line(pt1a, pt1b);
                    var mline2 = new Line(pt2a, pt2b);

                    var plane = info.Planes[0];
                    var bplane = plane.BoundedPlaneGeom;

                    Line planarMiddleLine1;
                    Line planarMiddleLine2;
                    string msg;
                    NVector3 pt = default;
                    if (LineFactory.MakeLine(mline1, bplane, out planarMiddleLine1, out msg) &&
                        LineFactory.MakeLine(mline2, bplane, out planarMiddleLine2, out msg) &&
                        PointFactory.TryToMakePoint(planarMiddleLine1, planarMiddleLine2, ref pt, ref msg))
                    {
                        var toy1 = line1 as PhysicalToy;
                        if (toy1 != null) contributors.UnionWith(toy1.GetContributors());
                        var toy2 = line2 as PhysicalToy;
                        if (toy2 != null) contributors.UnionWith(toy2.GetContributors());
                        contributors.UnionWith(plane.GetContributors());

                        var newPoint = new PointToy();
                        newPoint.Point = pt;
                        return newPoint;
                    }

                    reasonInvalid = Strings.Intersection_not_found;
                    return null;
                }

                // A null extraction result returns null, and reasonInvalid stays as the extraction
                // set it.
                if (method == ConstructionMethod.ExtractFromCloud)
                {
                    var newPoint = ExtractFromCloud(info, typeof(PointGeometry), toyRemover, cancellationToken, contributors,
                                  out reasonInvalid) as
                              PointGeometry;
                    if (newPoint == null)
                        return null;

                    var planarOffset = Cloud.GetCommonPlanarOffsetFromClouds(info.Clouds);
                    var radialOffset = Cloud.GetCommonRadialOffsetFromClouds(info.Clouds);

                    // When a bounded plane is present the cloud has been projected onto it, so
                    // only the radial offset survives.
                    var plane = info.Planes.FirstOrDefault();
                    if(plane?.BoundedPlaneGeom != null)
                    {
                        contributors.UnionWith(plane.GetContributors());
                        planarOffset = 0; //cloud projected to plane, so we have no offsets
                    }

                    var toy2 = new PointToy();
                    toy2.Point = newPoint.GetReduciblePoint();
                    toy2.Normal = newPoint.Frame.GetZAxis();
                    toy2.SetTargetOffsets(new TargetOffsets(planarOffset, radialOffset));
                    return toy2;
                }

                break;

            // Both fit methods reduce to the mean of the gathered points. Nominal results skip the
            // plane projection.
            case ConstructionMethod.FitToPoints:
            case ConstructionMethod.FitToCloud:
                NVector3 average;
                var normal = NVector3.Invalid;
                List<NVector3> vecs;
                TargetOffsets targetOffsets;
                var plane2 = isNominal ? null : info.Planes.FirstOrDefault();
                var projPlane = plane2?.BoundedPlaneGeom;
                var fitCloud = method == ConstructionMethod.FitToCloud;
                var maxPointsToUse = TypedSettings.MaxPointsToUse;
                if (fitCloud)
                {
                    var firstCloudOffsets = info.Clouds.First();
                    var planarOffset = firstCloudOffsets.PlanarOffset;
                    var radialOffset = firstCloudOffsets.RadialOffset;
                    // An offset is kept only if every cloud agrees with the first within
                    // tolerance. For example, planar offsets 0.5 and 0.5 keep 0.5, but 0.5 and 1.0
                    // give 0.
                    if (info.Clouds.Any(cld => !cld.PlanarOffset.IsEqualWithinTolerance(planarOffset))) planarOffset = 0;
                    if (info.Clouds.Any(cld => !cld.RadialOffset.IsEqualWithinTolerance(radialOffset))) radialOffset = 0;

                    foreach (var cloud in info.Clouds)
                    {
                        contributors.UnionWith(cloud.GetContributors());
                    }

                    // Directions are requested only if every cloud carries normals. Otherwise the
                    // result's normal stays Invalid.
                    var addDirections = info.Clouds.All(cld => cld.Metadata.HasFlag(CloudMetadata.Normals));
                    var getSubsetResult =
                        Cloud.GetSubsetFromMultipleCloudsInWorld(info.Clouds, maxPointsToUse, addDirections);
                    vecs = getSubsetResult.Points;
                    if (addDirections)
                    {
                        var normalRaw = getSubsetResult.Directions.Avg();
                        normalRaw = normalRaw.Reverse(); //stops the CAD entities from getting messed up (ie, dive inside themselves)
                        normal = normalRaw.ToNVector3();
                    }

                    targetOffsets = new TargetOffsets(planarOffset, radialOffset);
                }
                else
                {
                    double planarOffset = 0;
                    double radialOffset = 0;
                    // The same agree-or-zero rule for offsets as for clouds, applied only when
                    // every input is a PointToy.
                    var areAllToys = info.PointReducibles.All(t => t is PointToy);
                    if (areAllToys)
                    {
                        var ptToys = info.PointReducibles.Cast<PointToy>().ToList();
                        var firstPt = ptToys[0];
                        planarOffset = firstPt.GetTargetOffset();
                        radialOffset = firstPt.GetTargetOffsetRadial();
                        if (ptToys.Any(ptRed => !ptRed.GetTargetOffset().IsEqualWithinTolerance(planarOffset)))
                            planarOffset = 0;
                        if (ptToys.Any(ptRed => !ptRed.GetTargetOffsetRadial().IsEqualWithinTolerance(radialOffset)))
                            radialOffset = 0;
                    }

                    targetOffsets = new TargetOffsets(planarOffset, radialOffset);

                    info.PointReducibles.GetLimitedSubset(maxPointsToUse);
                    vecs = new List<NVector3>(info.PointReducibles.Count);
                    // vecs keeps the order of PointReducibles, which CreateErrorVectorGroup
                    // depends on to name each error item.
                    foreach (var pt in info.PointReducibles)
                    {
                        var toy = pt as PhysicalToy;
                        if (toy != null) contributors.UnionWith(toy.GetContributors());

                        vecs.Add(pt.GetReduciblePoint());
                    }

                    // Averages the inputs' probing directions only when every input is a PointToy.
                    // Otherwise the normal stays Invalid.
                    if (areAllToys)
                        normal = info.PointReducibles.Cast<PointToy>().Select(pt => pt.GetProbingDirection()).ToList().Avg();
                }

                // Each parallel iteration writes only its own index, so the projection needs no
                // locking. Projecting into the plane removes the planar offset.
                if (projPlane != null)
                {
                    contributors.UnionWith(plane2.GetContributors());
                    Parallel.For(0, vecs.Count, i => { vecs[i] = projPlane.ProjectPointToPlane(vecs[i]); });
                    targetOffsets.Offset = 0;
                }

                average = vecs.Avg();

                var action = new PointToy
                {
                    Point = average,
                    ProbingDirection = normal
                };
                action.SetTargetOffsets(targetOffsets);
                
                // Records the fit errors against the average before the toy is returned. The
                // projected points, if any, are the ones measured.
                CreateErrorVectorGroup(vecs, average, fitCloud, info);
                PushFitInformationForErrorCloud(vecs);

                return action;
        }

        // Reached for Auto and for any method not listed in the switch.
        throw new System.InvalidOperationException();
    }

    /// <summary>
    /// Each error item is one point's distance from the average. When fitCloud is false, index i
    /// must match info.PointReducibles[i], and each of those must be a Toy so that its name and the
    /// toy itself can be recorded.
    /// </summary>
    private void CreateErrorVectorGroup(List<NVector3> vecs, NVector3 average, bool fitCloud, InputBucketContents info)
    {
        var count = vecs.Count;
        var errorSet = new ErrorSet();
        var errorItems = new ErrorItem[count];
        // Parallel iterations fill separate array slots, and AddRange runs after they finish, so
        // the list keeps point order.
        System.Threading.Tasks.Parallel.For(0, count, i =>
        {
            var vec = vecs[i];

            var dist = vec.Distance(ref average);

            string name;
            object sourceEntity;
            if (fitCloud)
            {
                // One-based labels for cloud points, so index 0 becomes Pt1.
                name = "Pt" + (i + 1);
                sourceEntity = null;
            }
            else
            {
                var toy = (Toy)info.PointReducibles[i];
                name = toy.Name;
                sourceEntity = toy;
            }

            errorItems[i] = new ErrorItem
            {
                Name = name,
                Value = dist,
                SourceEntity = sourceEntity
            };
        });

        errorSet.ErrorList.AddRange(errorItems);
        // The statistics and the full error set are both stored on the parent construction,
        // replacing any earlier values.
        parentConstruction.ErrorStatistics = errorSet.ComputeErrorStatistics();
        parentConstruction.LastErrorSet = errorSet;

        // Vectors are built only when the ErrorVectorGroup output is enabled. Each vector starts
        // at the point and is stored as the point minus the average. For example, a point (1,0,0)
        // with average (0,0,0) gives Point (1,0,0).
        if (parentConstruction.OutputSettings.GetMakeOutput(PrescribedChild.ErrorVectorGroup))
        {
            // ReSharper disable once AccessToModifiedClosure
            var fitErrorVectors = new VectorGroupItem[count];
            System.Threading.Tasks.Parallel.For(0, count, i =>
            {
                var vec = vecs[i];

                var item = new VectorGroupItem();
                item.Color = ColorFunctions.LightGreen();
                item.BasePoint = vec;
                item.Point = vec - average;
                fitErrorVectors[i] = item;
            });

            var vectorGroup = parentConstruction.GetVectorGroupOrAdd(PrescribedChild.ErrorVectorGroup);
            vectorGroup.SetVectors(fitErrorVectors);
            vectorGroup.Valid = true;
        }
    }

    /// <summary>
    /// Both toys must be PointToys. Point, offsets, probing and approach direction are copied into
    /// the existing toy, so references to that toy stay valid.
    /// </summary>
    protected override void SetOutputToy(Toy existingToy, Toy newComputedToy)
    {
        var existingPt = (PointToy)existingToy;
        var newPt = (PointToy)newComputedToy;
        existingPt.Point = newPt.Point;
        existingPt.SetTargetOffsets(newPt.GetTargetOffsets());
        existingPt.ProbingDirection = newPt.GetProbingDirection();
        existingPt.SetApproachDirection(newPt.GetApproachDirection());
        // When the nominal can serve as a projection target, the fit-to-points vector group is
        // refreshed for the updated point.
        var nomProjTarget = parentConstruction.GetNominal() as IProjectionTarget;
        if (nomProjTarget != null)
        {
            parentConstruction.MakeVectorGroupForFitToPointsIfNeeded(new List<PointToy> { existingPt }, nomProjTarget);
        }
    }

    /// <summary>
    /// True only for a point construction whose parent is an InputBucket that itself sits under a
    /// ComparisonToy. A null construction gives false.
    /// </summary>
    public static bool IsSurfaceComparisonPoint(GeometryConstruction geomCon)
    {
        if (geomCon?.Behavior is PointBehavior && geomCon.GetParent() is InputBucket inputBucket)
            return inputBucket.GetParent() is ComparisonToy;

        return false;
    }

    /// <summary>
    /// Point constructions may take true position, composite true position and concentricity
    /// checks.
    /// </summary>
    public override List<System.Type> ValidGdtCheckTypesForBehavior()
    {
        return new List<System.Type>
        {
            typeof(GDTCheckTruePositionToy),
            typeof(GDTCheckCompositeTruePositionToy),
            typeof(GDTCheckConcentricityToy)
        };
    }

    public override bool CanBeDatum => true;
}
