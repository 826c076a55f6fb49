/*
 * Computes a caliper measurement between two pads and publishes it on a child CaliperToy, together
 * with a filtered cloud and a critical-point construction for each pad. Compute first resets every
 * output to invalid. It then reads each pad's point and reference from the pad input buckets, plus
 * an optional direction override. Next it runs the nominal and then the actual computation, and
 * queues ToyCleaned notifications for the critical points. The remaining helpers find pad normals
 * by fitting lines or planes to nearby cloud, mesh or point data, and crop cloud data to a column
 * around a pad. The deserializing constructor must read fields in exactly the order Serialize
 * writes them, with later fields gated by the saved schema. The criteria members report the
 * caliper line's length for tolerancing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;


namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

[Blur("CaliperFeatureToy", 2)]
public partial class CaliperFeatureToy : MetrologyBuildingToy, IComputable, IToyWithTolerancedCriteriaSet, IOverrideCriteriaNominals, IHaveCustomTolerancedCriteriaSet, IDuplicationPostProcessing
{
    #region constants
    
    /// <summary>
    /// Two directions count as opposite only when their dot product is strictly below this small
    /// negative value. Perpendicular directions (dot 0) are therefore not opposite, and dot -0.5
    /// is.
    /// </summary>
    private const double OPPOSITE_THRESHOLD = -0.00001;
    /// <summary>
    /// Serves as the spacing between rings and between samples in GetPointsAroundPad3D. It is also
    /// the step by which DetermineDirectionFromCloudData grows its search box.
    /// </summary>
    private const double projectionPointSpacing = 0.01;
    private const int MAX_ITERATIONS = 5;
    
    #endregion

    #region properties
    /// <summary>
    /// The pad radii are copied onto the CaliperToy on every Compute by ResetAndInvalidateOutput,
    /// so the output shows the current values even when the computation fails.
    /// </summary>
    public double FirstPadRadius { get; set; } = 0.1;
    public double SecondPadRadius { get; set; } = 0.1;
    public bool LockPadRadii { get; set; } = true;
    /// <summary>
    /// GetFilteredData uses this as the half-depth of the crop column along the pad direction, and
    /// as a lower bound on the size of the first world-space search box.
    /// </summary>
    public double SearchLength { get; set; } = 0.2;
    /// <summary>
    /// Get-only, but the deserializing constructor replaces it when the saved schema is 1 or later.
    /// DuplicationPostProcessing remaps its references after a copy.
    /// </summary>
    public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new();
    #endregion
    
    #region serialize
    /// <summary>
    /// Used for new toys. Loading from a saved file goes through the protected BlurSerializer
    /// constructor instead.
    /// </summary>
    public CaliperFeatureToy()
    {
    }

    protected CaliperFeatureToy(BlurSerializer s) : base(s)
    {
        // The schema is the version saved for this type; the Blur attribute currently declares 2.
        // Every read below must match the order of the writes in Serialize, or all later fields
        // are read misaligned.
        int schema = s.GetSavedSchema(typeof(CaliperFeatureToy));
        Dirty = s.ReadBool();
        InvalidComputationReason = s.ReadString();
        FirstPadRadius = s.ReadDouble();
        SecondPadRadius = s.ReadDouble();
        LockPadRadii = s.ReadBool();
        SearchLength = s.ReadDouble();
        CaliperType = s.Read<CaliperType>();
        _customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
        criteriaNominalOverrides = s.ReadDictionaryObValue<CriteriaId, double>();
        FirstPadCaliperMode = s.Read<CaliperMode>();
        SecondPadCaliperMode = s.Read<CaliperMode>();

        // Files saved before schema 1 have no settings object, so the new() default from the
        // property initializer stays in place.
        if (schema >= 1)
        {
            CharacteristicsIdSettings = (CharacteristicsIdSettings)s.ReadObject();
        }

        // Only schema 2 files contain tolerances. For older files the field stays null, and
        // CriteriaTolerances creates an empty dictionary on first access.
        if (schema > 1)
        {
            criteriaTolerances = s.ReadGarsaliaThreadSafeDictionaryObOb<CriteriaId, ISetHighTolerance>();
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        //IMPORTANT: When changing this function, increment the version number on the CaliperFeatureToy attribute and make sure that the serialize constructor is backwards compatible

        base.Serialize(s);
        // The fields after the base data are written in the same order the deserializing
        // constructor reads them. New fields must be appended at the end and read only under a
        // schema check.
        s.Write(Dirty);
        s.Write(InvalidComputationReason);
        s.Write(FirstPadRadius);
        s.Write(SecondPadRadius);
        s.Write(LockPadRadii);
        s.Write(SearchLength);
        s.Write(CaliperType);
        s.WriteObjects(_customTolerancedCriteriaSet);
        s.WriteDictionaryObValue(criteriaNominalOverrides);
        s.Write(FirstPadCaliperMode);
        s.Write(SecondPadCaliperMode);

        // Version >= 1
        s.Write(CharacteristicsIdSettings);

        // Version >= 2
        s.WriteDictionaryObOb(criteriaTolerances);
    }
    #endregion

    public CaliperType CaliperType { get; set; }
    public bool IsFrozen { get; set; }

    #region data stuff
    public bool Dirty { get; set; }
    public string InvalidComputationReason { get; set; }
    public CaliperMode FirstPadCaliperMode { get; set; }
    public CaliperMode SecondPadCaliperMode { get; set; }
    /// <summary>
    /// Returns an error or status string. The nominal result is used when the caliper did not end
    /// up valid; otherwise, or when the nominal result is null, the actual result is used.
    /// </summary>
    public string Compute(ComputeInformation computeInfo)
    {
        // Resetting first ensures that any early return leaves the caliper, filtered clouds and
        // critical points marked invalid, with no stale geometry.
        ResetAndInvalidateOutput(computeInfo.Building);

        GetReferenceInputs(out PointToyBase firstPoint,
            out IProjectionTarget firstReference,
            out PointToyBase secondPoint,
            out IProjectionTarget secondReference,
            out NVector3 directionOverride);
        
        // Only the first pad's point is required. The second may be null, which
        // DetermineModeAndUpdateFirstPadDirection treats as single-point, outside-only measuring.
        if (firstPoint is null)
        {
            return Strings.Invalid_inputs;
        }
        
        // Nominal runs before actual, and both always run once a first point exists. Their strings
        // are only chosen between at the end.
        string nominalResult = ComputeNominal(firstPoint, firstReference, secondPoint, secondReference, directionOverride);
        string actualResult = ComputeActual(firstPoint, secondPoint, directionOverride);
        
        // Observers are told about the nominal point, the actual physical point and the
        // construction itself, for both pads.
        Construction nominalForFirstPoint = GetFirstPadCriticalPoint();
        Construction nominalForSecondPoint = GetSecondPadCriticalPoint();
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForFirstPoint.GetNominal()));
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForSecondPoint.GetNominal()));
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForFirstPoint.GetActualPhysicalToy()));
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForSecondPoint.GetActualPhysicalToy()));
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForFirstPoint));
        computeInfo.Building.AddNotificationToQueue(new ToyCleaned(nominalForSecondPoint));

        CaliperToy caliperToy = GetCaliperToy();
        // The nominal line wins over the actual one when both exist, so DimensionNormal follows
        // the nominal geometry.
        Line actual = caliperToy.Nominal ?? caliperToy.Actual;
        if (caliperToy.EndPoint != null)
        {
            caliperToy.Valid = true;
            caliperToy.DimensionNormal = actual.Frame.GetXAxis();
        }

        // GetCaliperToy returns the same prescribed child fetched above, so Valid reflects the
        // assignment just made.
        return GetCaliperToy().Valid ? actualResult : nominalResult ?? actualResult;
    }
    
    /// <summary>
    /// The normal at a point on a cross-section cut turned into the cut plane, so the caliper
    /// measures within the section; a normal along the plane's normal is returned unchanged.
    /// </summary>
    public static NVector3 AdjustNormalForCutPlane(NVector3 point, NVector3 normal, PlaneToy plane)
    {
        // A null plane yields Invalid here, which makes the method return the normal unchanged.
        var planeNormal = plane?.GetDirection() ?? NVector3.Invalid;
        if (!normal.IsValid() || !planeNormal.IsValid() || planeNormal.Length() == 0)
            return normal;
        planeNormal = planeNormal.Normalize();
        // Removes the component along the plane normal. For example, normal (0,0.6,0.8) with plane
        // normal (0,0,1) gives dot 0.8 and inPlane (0,0.6,0), which normalizes to (0,1,0).
        var inPlane = normal - planeNormal * normal.Dot(planeNormal);
        // A normal parallel to the plane normal leaves an almost zero projection, so the original
        // normal is kept rather than normalizing a near-zero vector.
        return inPlane.Length() > 1e-9 ? inPlane.Normalize() : normal;
    }

    /// <summary> True if directions are opposite or at least oppositeish </summary>
    public static bool DirectionsAreRoughlyOpposite(NVector3 n1, NVector3 n2)
    {
        // An invalid vector always yields false. For example, (1,0,0) and (-0.5,0.8,0) give dot
        // -0.5, so they count as opposite.
        return n1.IsValid() && n2.IsValid() && n1.Dot(n2) < OPPOSITE_THRESHOLD;
    }
    
    private List<NVector3> GetPointsAroundPad(NVector3 padCenter, NVector3 padNormal, double padRadius, CrossSectionCutToy cutToy)
    {
        // With a cross-section cut the points are generated using the cut plane's direction;
        // otherwise the 3D ring pattern is used.
        return cutToy is not null ? GetPointsAroundPad2D(padCenter, padNormal, padRadius, cutToy.PlaneToyObject.GetDirection()) :
            GetPointsAroundPad3D(padCenter, padNormal, padRadius);
    }
    
    private List<NVector3> GetPointsAroundPad3D(NVector3 padCenter, NVector3 padNormal, double padRadius)
    {
        List<NVector3> result = new List<NVector3>();
        double radius = padRadius;
        // Builds concentric circles from padRadius inward in projectionPointSpacing steps while r
        // stays positive, sampling each circle at that same spacing. The variables radius and r
        // shrink in lockstep. For radius 0.1 the circles start at 0.1, then 0.09, and so on.
        for (double r = padRadius; r > 0; r -= projectionPointSpacing)
        {
            Circle circle = new Circle();
            circle.Radius = radius;
            circle.Transform.SetOriginAndZAxis(padCenter, padNormal);
            result.AddRange(circle.SimulateMeasurements(projectionPointSpacing).Item1);
            radius -= projectionPointSpacing;
        }
        return result;
    }

    public NVector3 UpdateSecondPadDirection(NVector3 firstPointNormal, NVector3 secondPointNormal,
        NVector3 dimensionNormal)
    {
        // Outside uses dimensionNormal as is and Inside reverses it. Auto ignores dimensionNormal
        // and derives the direction from the first pad's normal alone.
        switch (SecondPadCaliperMode)
        {
            case CaliperMode.Outside:
                return dimensionNormal;
            case CaliperMode.Inside:
                return dimensionNormal.Reverse();
            case CaliperMode.Auto:
            default:
                // In Auto mode, a second normal in the same hemisphere as the first keeps the
                // first normal. For example, first (1,0,0) and second (-1,0,0) give dot -1, so
                // (-1,0,0) is returned. An invalid second normal also gives the reversed first
                // normal.
                if (secondPointNormal.IsValid() && secondPointNormal.Dot(firstPointNormal) > 0)
                {
                    return firstPointNormal;
                }
                return firstPointNormal.Reverse();
        }
    }
    
    private Physical_Toys.Cloud MakeCloudFromCompensatedPoints(List<PointToy> points, NVector3 direction)
    {
        // Each point is shifted along the direction by its own compensation. For example, point
        // (0,0,0) with direction (0,0,1) and compensation 0.5 becomes (0,0,0.5).
        List<NVector3> compensatedPoints = points.Select(pt => pt.Point + direction * pt.GetCompensation()).ToList();

        Physical_Toys.Cloud result = new Physical_Toys.Cloud("Input Cloud", CloudType.Vertex);
        result.AddDataInWorld(new CloudData(compensatedPoints));
        
        return result;
    }

    private CaliperMode DetermineModeAndUpdateFirstPadDirection(PointAndNormal firstPoint, NVector3 secondPoint)
    {
        // An invalid second point means there is only one pad to work with.
        if (!secondPoint.IsValid())
        {
            //Only one point, outside-only mode
            return CaliperMode.Outside;
        }

        // The first normal is taken as correctly oriented for outside measuring when the second
        // point's distance along it, measured from the first point, is zero or negative.
        bool outsideModeFacingCorrectWay = secondPoint.DistanceAlongAxisToPointGivenStartAndDirection(firstPoint.point, firstPoint.normal) <= 0;
        
        switch (FirstPadCaliperMode)
        {
            // Auto only chooses the mode from the geometry and leaves the normal as it is.
            case CaliperMode.Auto:
                if (outsideModeFacingCorrectWay)
                {
                    return CaliperMode.Outside;
                }
                return CaliperMode.Inside;
            case CaliperMode.Inside:
                
                // A forced Inside mode needs the normal that is opposite to the outside
                // orientation, so the normal is flipped when it currently has the outside
                // orientation.
                if (outsideModeFacingCorrectWay)
                {
                    firstPoint.normal = firstPoint.normal.Reverse();
                }
                return CaliperMode.Inside;
            case CaliperMode.Outside:
            default:
            {
                if (outsideModeFacingCorrectWay)
                {
                    //Direction is good
                }
                else
                {
                    firstPoint.normal = firstPoint.normal.Reverse();
                }

                return CaliperMode.Outside;
            }
        }
    }

    private NVector3 DetermineDirectionFromData(PointToyBase inputPoint, double searchDistance, Physical_Toys.Cloud inputCloud, List<PointToy> inputPoints)
    {
        // A cloud takes precedence over point toys. FarmInputsFromInputContents normally supplies
        // only one of the two.
        return inputCloud != null ? DetermineDirectionFromCloudData(inputPoint, searchDistance, inputCloud) :
            DetermineDirectionFromPointData(inputPoint, searchDistance, inputPoints);
    }

    private NVector3 DetermineDirectionFromCloudData(PointToyBase inputPoint, double searchDistance, Physical_Toys.Cloud inputCloud)
    {
        bool edgeMode = inputCloud.Metadata.HasFlag(CloudMetadata.EdgeMode);
        // Edge-mode clouds skip the adaptive search and use the given searchDistance directly.
        if (!edgeMode)
        {
            //Try to find the search distance which will pick up 10 points
            double testSearchDistance = projectionPointSpacing;
            // Grows the box from 0.01 until at least 10 cloud indices fall inside or the limit is
            // reached. For example, with a limit of 0.2 and the tenth point first found at 0.05,
            // the box uses 0.05. With a limit of 0.01 or less the loop never runs and 0.01 is
            // used, which can exceed the requested distance.
            for (; testSearchDistance < searchDistance; testSearchDistance += projectionPointSpacing)
            {
                BoundingBox boxToSearchInWorld = new BoundingBox(inputPoint.Point, testSearchDistance);
                List<int> indices = inputCloud.GetIndicesInWorldBoundingBox(boxToSearchInWorld);
                if (indices.Count >= 10)
                {
                    break;
                }
            }
            searchDistance = testSearchDistance;
        }

        // The second query fetches the points and directions actually used for the fit, at the
        // distance chosen above.
        BoundingBox boxToSearchInWorld2 = new BoundingBox(inputPoint.Point, searchDistance);
        List<int> cloudIndices = inputCloud.GetIndicesInWorldBoundingBox(boxToSearchInWorld2);
        List<NVector3> pointsInWorld = inputCloud.GetPointsInWorldFrame(cloudIndices);
        List<NVector3f> directionsInWorld = inputCloud.GetDirectionsInWorldFrame(cloudIndices);
        if (edgeMode)
        {
            //Possibly filtered edge cloud, so filter point based on the incoming edge path direction
            BoundingBox boxToSearchInWorld3 = new BoundingBox(inputPoint.Point, 0.001);
            // The 0.001 box is meant to catch only the cloud entries at the pad point itself, so
            // their first direction describes the edge path there.
            List<int> edgePathIndicesInCloudLobeInWorldFrame =
                inputCloud.GetIndicesInWorldBoundingBox(boxToSearchInWorld3);
            var filterDirectionsInWorld =
                inputCloud.GetDirectionsInWorldFrame(edgePathIndicesInCloudLobeInWorldFrame);

            //The first direction represents the edge path to whittle down on
            if (filterDirectionsInWorld != null && filterDirectionsInWorld.Any())
            {
                // Removes points whose directions disagree with the edge-path direction, passing
                // 40 as the filter value.
                Physical_Toys.Cloud.FilterPointsByDirection(filterDirectionsInWorld.First(), pointsInWorld, directionsInWorld, 40);
            }
        }

        pointsInWorld.GetLimitedSubset(50);
        directionsInWorld?.GetLimitedSubset(50);
        
        // Being under a cross-section cut in the first path to the root switches from a plane fit
        // to a 2D line fit.
        CrossSectionCutToy crossSectionCutToy = inputPoint.GetFirstInstanceOfTypeInFirstPathToRoot<CrossSectionCutToy>();
        if (crossSectionCutToy != null)
        {
            LineFit fit2D = new LineFit();
            for (int i = 0; i < pointsInWorld.Count; i++)
            {
                // Each probing direction is the reversed cloud direction at the same index, so the
                // points and directions lists must stay aligned in length and order.
                fit2D.points.Add(new FitPoint(pointsInWorld[i])
                {
                    probingDir = directionsInWorld != null ? directionsInWorld[i].ToNVector3().Reverse() : NVector3.Invalid
                });
            }
            
            // A failed guess or fit gives Invalid, and RunFit is not attempted when Guess fails.
            if (!fit2D.Guess() || !fit2D.RunFit())
            {
                return NVector3.Invalid;
            }
            NVector3 direction = ((Line)fit2D.GetGeometryFromParams()).GetDirection();
            NVector3 planeDirection = crossSectionCutToy.PlaneToyObject.GetDirection();

            //Because there is no "plane" so to speak
            direction = direction.Cross(planeDirection);
            
            // Crossing the fitted line direction with the cut plane's normal gives a vector that
            // lies in the cut plane and is perpendicular to the section line. Its sign follows the
            // fitted line's direction.
            return direction.Normalize();
        }
        else
        {
            // Without a cut, the normal comes from a plane fitted to the same points and reversed
            // directions, and it is Invalid if fitting fails.
            PlaneFit fit = new PlaneFit();
            for (int i = 0; i < pointsInWorld.Count; i++)
            {
                fit.points.Add(new FitPoint(pointsInWorld[i])
                {
                    probingDir = directionsInWorld != null ? directionsInWorld[i].ToNVector3().Reverse() : NVector3.Invalid
                });
            }
            
            if (!fit.Guess() || !fit.RunFit())
            {
                return NVector3.Invalid;
            }
            return ((Plane)fit.GetGeometryFromParams()).GetDirection();
        }
    }

    private NVector3 DetermineDirectionFromPointData(PointToyBase inputPoint, double searchDistance, List<PointToy> inputPoints)
    {
        BoundingBox boxToSearchInWorld = new BoundingBox(inputPoint.Point, searchDistance);
        // Points outside the search box are removed in place from the list passed in, iterating
        // backwards so removals do not shift indices still to be visited.
        for (int i = inputPoints.Count - 1; i >= 0; i--)
        {
            if (!boxToSearchInWorld.IsPointInBox(inputPoints[i].Point))
            {
                inputPoints.FastRemove(i);
            }
        }
        
        // A plane fit needs at least three points, so fewer points inside the box yield Invalid.
        if (inputPoints.Count < 3)
        {
            return NVector3.Invalid;
        }
        
        PlaneFit fit = new PlaneFit();
        foreach (var pt in inputPoints)
        {
            // Point toys carry their own approach direction, target offset and probing direction
            // into the fit, unlike cloud points, which supply only a probing direction.
            fit.points.Add(new FitPoint(pt.Point)
            {
                approachDir = pt.GetApproachDirection(),
                offset = pt.GetTargetOffset(),
                probingDir = pt.GetProbingDirection()
            });
        }

        if (!fit.Guess() || !fit.RunFit())
        {
            return NVector3.Invalid;
        }
        return ((Plane)fit.GetGeometryFromParams()).GetDirection();
    }

    /// <summary>
    /// This function is in an intermediate frame, but makes the points be in the world frame
    /// </summary>
    private List<NVector3> GetFilteredData(NVector3 center, NVector3 direction, 
        double padRadius, Physical_Toys.Cloud cloud)
    {
        // The first world-space box is sized by the larger of the pad radius and the search
        // length. It only pre-selects candidates for the exact crop below.
        double boundingBoxSize = Math.Max(padRadius, SearchLength);
            
        BoundingBox boxFirstPad = new BoundingBox(center, boundingBoxSize);
        List<int> indicesInBoundingBoxFirstPad = cloud.GetIndicesInWorldBoundingBox(boxFirstPad);
        List<NVector3> pointsInWorldFrameBoundingBox = cloud.GetPointsInWorldFrame(indicesInBoundingBoxFirstPad);
        List<NVector3f> directionsInWorldFrameBoundingBox = cloud.GetDirectionsInWorldFrame(indicesInBoundingBoxFirstPad);
        if (directionsInWorldFrameBoundingBox != null)
        {
            //Edge view mode, so filter points by the direction to ensure we don't get multiple lobes at once
            Physical_Toys.Cloud.FilterPointsByDirection(direction.ToNVector3f(), 
                pointsInWorldFrameBoundingBox, directionsInWorldFrameBoundingBox, 90);
        }

        // The filter frame is built from the pad center and direction, so the crop box can be
        // axis-aligned in that frame.
        NTransform filterFrame = new NTransform(center, direction);
        List<NVector3> boundingBoxPointsInFilterFrame = pointsInWorldFrameBoundingBox.MapPointsFromWorld(filterFrame, false);

        // The box keeps ±padRadius on the frame's first two axes and ±SearchLength on its third.
        // For example, with padRadius 0.1 and SearchLength 0.2, the frame point (0.05,0,-0.15) is
        // kept and (0.12,0,0) is dropped.
        NVector3 max = new NVector3(padRadius, padRadius, SearchLength);
        NVector3 min = new NVector3(-padRadius, -padRadius, -SearchLength);
        var filterBox = new BoundingBox(min, max);
        for (int i = boundingBoxPointsInFilterFrame.Count - 1; i >= 0; i--)
        {
            if (!filterBox.IsPointInBox(boundingBoxPointsInFilterFrame[i]))
            {
                boundingBoxPointsInFilterFrame.FastRemove(i);
            }
        }
        
        return boundingBoxPointsInFilterFrame.MapPointsToWorld(filterFrame, false);
    }

    private void GetReferenceInputs(out PointToyBase firstPoint, out IProjectionTarget firstReference, out PointToyBase secondPoint,
        out IProjectionTarget secondReference, out NVector3 directionOverride)
    {
        // Both pad buckets and their reference sub-buckets must exist here, because the getters
        // dereference them without null checks.
        InputBucketContents firstPadInputContents = new InputBucketContents(GetFirstPadReferenceBucket().GetChildToysAndDrillContainersOrdered(), true);
        InputBucketContents secondPadInputContents = new InputBucketContents(GetSecondPadReferenceBucket().GetChildToysAndDrillContainersOrdered(), true);

        firstPoint = firstPadInputContents.PointToyBases.FirstOrDefault();
        // The pad point is removed from the candidates, so a point toy that is also a projection
        // target is never used as its own reference.
        firstReference = firstPadInputContents.AllToys.Except(firstPoint.Yield()).OfType<IProjectionTarget>()
            .FirstOrDefault();
        secondPoint = secondPadInputContents.PointToyBases.FirstOrDefault();
        secondReference = secondPadInputContents.AllToys
            .Except(secondPoint.Yield()).OfType<IProjectionTarget>().FirstOrDefault();

        // Only the first child with a valid direction counts. When there is none,
        // directionOverride is Invalid.
        Toy directionOverrideToy = GetFirstPadDirectionBucket().GetChildToysAndDrillContainers().FirstOrDefault(t =>
            t is IDirection direction && direction.GetDirection().IsValid());

        directionOverride = (directionOverrideToy as IDirection)?.GetDirection() ?? NVector3.Invalid;
    }

    /// <summary>
    /// A little bit of a hack to allow for seamless conversion of mesh toys and filter cloud toys
    /// </summary>
    private (Physical_Toys.Cloud,List<PointToy>) FarmInputsFromInputContents(InputBucketContents contents, out string errorString)
    {
        // The sources are tried in priority order: clouds, then meshes, then point toys. If none
        // are present, both results are null and errorString stays null.
        errorString = null;
        Physical_Toys.Cloud convertedInputCloud = null;
        List<PointToy> inputPoints = null;
        if (contents.Clouds.Any())
        {
            convertedInputCloud = contents.Clouds.First();

            // Clouds with a nonzero planar offset are rejected with an error and empty results
            // rather than used.
            if (convertedInputCloud.PlanarOffset != 0)
            {
                errorString = Strings.CannotComputeWithNonzeroCloudOffsets;
                return (null, null);
            }
        }
        else if (contents.Meshes.Any())
        {
            // A mesh is converted to a vertex cloud whose directions are the per-vertex normals,
            // so the cloud-based code paths can handle meshes too.
            convertedInputCloud = new Physical_Toys.Cloud("Input Cloud", CloudType.Vertex);
            MeshToy inputMeshToy = contents.Meshes.First();
            CloudData cloudData = new CloudData(inputMeshToy.GetVertices(),
                inputMeshToy.GetNormalsForVertices().Select(n => n.ToNVector3f()).ToList());
            convertedInputCloud.AddDataInWorld(cloudData);
        }
        else if (contents.PointToys.Any())
        {
            inputPoints = contents.PointToys;
        }

        return (convertedInputCloud, inputPoints);
    }

    private void ResetAndInvalidateOutput(Building bld)
    {
        CaliperToy caliperToy = GetCaliperToy();
        // Clears all caliper geometry, so Compute's EndPoint test sees only what the current run
        // produces.
        caliperToy.Valid = false;
        caliperToy.Nominal = null;
        caliperToy.Actual = null;
        caliperToy.StartPoint = null;
        caliperToy.EndPoint = null;
        caliperToy.FirstPadRadius = FirstPadRadius;
        caliperToy.SecondPadRadius = SecondPadRadius;
        
        //First pad outputs
        Physical_Toys.Cloud firstPadFilteredCloud = GetFirstPadFilteredCloud();
        firstPadFilteredCloud.Valid = false;
        // Each filtered cloud is both invalidated and emptied, so a failed compute leaves no stale
        // points visible.
        firstPadFilteredCloud.Reset();
        Construction firstPadNominal = GetFirstPadCriticalPoint();
        firstPadNominal.GetActualPhysicalToy().Valid = false;
        PhysicalToy nominal = firstPadNominal.GetNominal();
        nominal.Valid = false;
        bld.AddNotificationToQueue(new ToyCleaned(nominal));

        
        //Second pad outputs
        Physical_Toys.Cloud secondPadFilteredCloud = GetSecondPadFilteredCloud();
        secondPadFilteredCloud.Valid = false;
        secondPadFilteredCloud.Reset();
        Construction secondPadNominal = GetSecondPadCriticalPoint();
        secondPadNominal.GetActualPhysicalToy().Valid = false;
        nominal = secondPadNominal.GetNominal();
        nominal.Valid = false;
        bld.AddNotificationToQueue(new ToyCleaned(nominal));
    }

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            // The first pad's bucket gets reference, actual and direction-override sub-buckets.
            // The second pad's bucket has no override, which is why the direction override is read
            // only from the first pad.
            case PrescribedChild.Generic1:
            {
                InputBucket inputBucketizer = new InputBucket();
                inputBucketizer.MakePrescribedChild(PrescribedChild.InputBucketReference);
                inputBucketizer.MakePrescribedChild(PrescribedChild.InputBucketActual);
                inputBucketizer.MakePrescribedChild(PrescribedChild.InputBucketDirectionOverride);
                return AddPrescribedChild(inputBucketizer, pc);
            }
            case PrescribedChild.Generic2:
            {
                InputBucket inputBucketizer = new InputBucket();
                inputBucketizer.MakePrescribedChild(PrescribedChild.InputBucketReference);
                inputBucketizer.MakePrescribedChild(PrescribedChild.InputBucketActual);
                return AddPrescribedChild(inputBucketizer, pc);
            }
            case PrescribedChild.Caliper:
                return AddPrescribedChild(new CaliperToy(), pc);
            case PrescribedChild.Generic3:
            case PrescribedChild.Generic4:
                // Both filtered-cloud outputs start as empty Filter-type clouds that
                // CreateFilteredCloud fills later.
                return AddPrescribedChild(new Physical_Toys.Cloud(string.Empty, CloudType.Filter), pc);
            case PrescribedChild.Generic5:
            case PrescribedChild.Generic6:
                // Critical points are wrapped in a Cubby added with AddChild, instead of going
                // through AddPrescribedChild like the other children.
                Cubby cubby = new Cubby(MakeCriticalPointFeature(pc), pc);
                AddChild(cubby);
                return cubby;
            case PrescribedChild.ReportingFrame:
                // The reporting frame cubby starts empty; SetReportingFrameOfReference places a
                // frame toy into it.
                return AddEmptyPrescribedCubby(pc);
            default:
                return base.MakePrescribedChild(pc);

        }
    }

    public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
    {
        string nameToUse;
        if (pc == PrescribedChild.Caliper)
        {
            // Only the caliper output is named after this toy. All other children use the base
            // naming.
            nameToUse = Name + " " + Strings.Caliper;
        }
        else
        {
            nameToUse = base.GetDefaultNameForPrescribedChild(pc);
        }

        return nameToUse;
    }

    private GeometryConstruction MakeCriticalPointFeature(PrescribedChild pc)
    {
        // The point construction is set to the single-point method for both its last and desired
        // method, and it is linked to this toy through MyComputable.
        GeometryConstruction inputConstruction = new GeometryConstruction(new PointBehavior())
        {
            Name = GetDefaultNameForPrescribedChild(pc),
            MyComputable = this,
            TypedBehavior =
            {
                LastConstructionMethod = ConstructionMethod.SinglePoint
            },
            Behavior =
            {
                DesiredConstructionMethod = ConstructionMethod.SinglePoint
            }
        };
        // The construction keeps its Actual child: Compute fills both the nominal and the actual
        // critical point.
        inputConstruction.MakeRequiredChildren();
        // The nominal point starts invalid and is linked to this toy through MyComputable.
        PointToy point = new PointToy {MyComputable = this, Valid = false};
        inputConstruction.SetNominal(point);
        return inputConstruction;
    }
    
    private void CreateFilteredCloud(PrescribedChild prescribedChild, List<NVector3> points)
    {
        // The cloud is reused if it exists and created otherwise. It is emptied and given a fresh
        // default transform before the new points are added in cloud coordinates.
        Physical_Toys.Cloud filteredCloud = (Physical_Toys.Cloud)GetPrescribedChildsToyOrAdd(prescribedChild);
        filteredCloud.Valid = true;
        filteredCloud.Reset();
        filteredCloud.Transform = new NTransform();
        filteredCloud.AddDataInCloud(new CloudData(points));
    }

    public override void MakeRequiredChildren()
    {
        // Only the two pad input buckets are created up front. The output children are added on
        // demand by their OrAdd getters.
        GetPrescribedChildsToyOrAdd(PrescribedChild.Generic1);
        GetPrescribedChildsToyOrAdd(PrescribedChild.Generic2);
    }

    public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
    {
        return new List<PrescribedChild>
        {
            PrescribedChild.Generic1,
            PrescribedChild.Generic2
        };
    }

    public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
    {
        // The outputs list the caliper and the two filtered clouds, but not the critical-point
        // constructions.
        return new List<PrescribedChild>
        {
            PrescribedChild.Caliper,
            PrescribedChild.Generic3,
            PrescribedChild.Generic4
        };
    }

    public HashSet<Toy> GetOutputs()
    {
        return this.DefaultComputedDependents();
    }

    public HashSet<Toy> GetInputs()
    {
        return this.DefaultInputs();
    }

    /// <summary>
    /// The OrAdd getters create a missing child. The plain getters return whatever
    /// GetPrescribedChildsToy gives for an absent child, and the reference and actual getters
    /// require the pad bucket to exist.
    /// </summary>
    public CaliperToy GetCaliperToy()
    {
        return (CaliperToy)GetPrescribedChildsToyOrAdd(PrescribedChild.Caliper);
    }
    
    public InputBucket GetFirstPadBucket()
    {
        return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Generic1);
    }

    public InputBucket GetFirstPadBucketOrAdd()
    {
        return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic1);
    }

    public InputBucket GetFirstPadReferenceBucket()
    {
        return (InputBucket)GetFirstPadBucket().GetPrescribedChildsToy(PrescribedChild.InputBucketReference);
    }

    public InputBucket GetFirstPadActualBucket()
    {
        return (InputBucket)GetFirstPadBucket().GetPrescribedChildsToy(PrescribedChild.InputBucketActual);
    }

    public InputBucket GetFirstPadDirectionBucket()
    {
        // Unlike the other sub-bucket getters, this one tolerates a missing first pad bucket
        // through the null-conditional.
        return (InputBucket)GetFirstPadBucket()?.GetPrescribedChildsToy(PrescribedChild.InputBucketDirectionOverride);
    }

    public InputBucket GetSecondPadBucket()
    {
        return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Generic2);
    }
    
    public InputBucket GetSecondPadBucketOrAdd()
    {
        return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic2);
    }

    public InputBucket GetSecondPadReferenceBucket()
    {
        return (InputBucket)GetSecondPadBucket().GetPrescribedChildsToy(PrescribedChild.InputBucketReference);
    }

    public InputBucket GetSecondPadActualBucket()
    {
        return (InputBucket)GetSecondPadBucket().GetPrescribedChildsToy(PrescribedChild.InputBucketActual);
    }

    public Physical_Toys.Cloud GetFirstPadFilteredCloud()
    {
        return (Physical_Toys.Cloud)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic3);
    }

    public Physical_Toys.Cloud GetSecondPadFilteredCloud()
    {
        return (Physical_Toys.Cloud)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic4);
    }

    public Construction GetFirstPadCriticalPoint()
    {
        return (Construction)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic5);
    }

    public Construction GetSecondPadCriticalPoint()
    {
        return (Construction)GetPrescribedChildsToyOrAdd(PrescribedChild.Generic6);
    }
    #endregion
    
    #region tolerances

    private GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> criteriaTolerances;

    /// <summary>
    /// Created lazily because loading a file saved before schema 2 leaves the field null.
    /// </summary>
    public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances =>
        criteriaTolerances ??= new GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>();

    private Dictionary<CriteriaId, double> criteriaNominalOverrides;
    public Dictionary<CriteriaId, double> CriteriaNominalOverrides
    {
        // Assigning null is allowed, and the getter then substitutes a new empty dictionary.
        get => criteriaNominalOverrides ??= [];
        set => criteriaNominalOverrides = value;
    }

    public List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef)
    {
        List<ICriteriaDouble> list = [];
        
        CaliperToy caliper = GetCaliperToy();
        // The single criterion is the caliper line's length. Actual or Nominal is null whenever
        // the corresponding line is absent, such as after a failed Compute.
        CriteriaLength baseCaliperCrit = new CriteriaLength(Criteria.Length)
        {
            Actual = caliper?.Actual?.Length,
            Nominal = caliper?.Nominal?.Length
        };

        list.Add(new CriteriaDoubleThatRepresentsToy(caliper, baseCaliperCrit));

        return list;
    }

    public double? GetNominalValue()
    {
        CaliperToy caliper = GetCaliperToy();
        // The nominal length is preferred and the actual length is the fallback. The result is
        // null when neither line exists.
        return caliper?.Nominal?.Length ?? caliper?.Actual?.Length;
    }

    private List<ITolerancedCriteriaDouble> _customTolerancedCriteriaSet;
    public List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet =>
        _customTolerancedCriteriaSet ??= [];
    
    #endregion
    
    #region reporting frame

    /// <summary>
    /// Null when no reporting-frame cubby has been created.
    /// </summary>
    public FrameToy ReportingFrame => (FrameToy)GetPrescribedChild(PrescribedChild.ReportingFrame)?.GetToy();
    
    public void SetReportingFrameOfReference(FrameToy frameOfRef)
    {
        // Passing null removes any existing reporting frame instead of storing an empty one.
        if (frameOfRef is null)
        {
            RemoveReportingFrameOfReference();
            return;
        }
        
        Cubby desiredSocket = GetPrescribedChildOrAdd(PrescribedChild.ReportingFrame);
        desiredSocket.ReplaceToy(frameOfRef);
        // The cubby is marked dirty after the frame is replaced.
        desiredSocket.MarkDirty();
    }

    private void RemoveReportingFrameOfReference()
    {
        Cubby cubby = GetPrescribedChild(PrescribedChild.ReportingFrame);
        // A missing cubby is a no-op. Otherwise the building removes the whole cubby, not just its
        // toy.
        if (cubby is null)
        {
            return;
        }

        GetBuilding()?.RemoveCubby(cubby);
    }

    #endregion

    #region duplication post processing

    public void DuplicationPostProcessing(MetrologyBuildingToy sourceToy,
        Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
    {
        // Remaps only the characteristic relationships, using the lookup from original toys to
        // their duplicates.
        CharacteristicsIdSettings.UpdateRelatesToForNewContext(sourceToTargetLookup);
    }

    #endregion
}
