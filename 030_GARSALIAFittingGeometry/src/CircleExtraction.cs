/*
 * Extracts a measured circle from points and optional directions held in the nominal circle's
 * frame, or from a mesh when one is set, and stores the circle, fit errors and display points in
 * world coordinates. ExtractGeometry picks one of three point-based routes. In Auto mode it tries
 * the cylinder-and-plane route first and falls back to a plane-only fit. The offset, band and
 * tolerance fields shape both the crop box from GetBoundingBoxesInNominal and the point filters
 * each route applies, so set them before extracting. Every route rejects a result whose radius
 * strays too far from the nominal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry;

public class CircleExtraction : GeometryExtraction
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(CircleExtraction));

    /// <summary>
    /// Several names share one underlying value, so ThinShell, Thick, Revolved, Thin, Automatic and
    /// the SectionCut aliases take the same ExtractGeometry branch as their targets.
    /// FiniteTheCenter is 8, which no branch matches, so choosing it returns false unless a mesh is
    /// set.
    /// </summary>
    public enum CircleExtractionMethod
    {
        Auto,
        CylinderAndPlane,
        PlaneOnly,
        SectionCut,
        ThinShell = CylinderAndPlane,
        Revolved = PlaneOnly,
        GaussKronrod = SectionCut,
        RadialRandomSearch = SectionCut,
        FiniteTheCenter = 8,
        PlaneCutPoints = SectionCut,
        // The settings panels' names: a thick wall gives a cylinder and a plane, a thin one a plane only.
        Automatic = Auto,
        Thick = CylinderAndPlane,
        Thin = PlaneOnly
    }

    public CircleExtractionMethod SelectedExtractionMethod;  // Method selectect after extraction is done - undefined until extraction is attempted

    public CircleExtraction(Circle nominalCircle)
            : base(nominalCircle)
    {
        // Runs after the field initializers, so the scaled values replace the fixed 0.1 and 0.4
        // defaults.
        SetParametersFromRadius(nominalCircle.Radius); // other settings come from ExtractionSettings in base class
    }

    public Circle typedNominal => nominalGeometry as Circle;

    /// derived, but ExtractionTolerance are the default settings until is overwritten
    public double planarTol => ExtractionTolerance;
    /// <summary>
    /// Both tolerances read the same ExtractionTolerance, so the planar and radial limits are
    /// always equal.
    /// </summary>
    public double radialTol => ExtractionTolerance;

    // Extraction Parameters are scaled from the nominal radius of the circle - reset them if nominal changes!
    public void SetParametersFromRadius(double radius)
    {
        // Example: radius 10 gives radialOffset 1, radialBandWidth about 1, depthOffset 1 and
        // depthBandWidth about 3.
        radialOffset = radius * 0.1;
        radialBandWidth = radius * 0.09999999999999987;
        depthOffset = radius * 0.1;
        depthBandWidth = radius * 0.30000000000000004;
    }


    // Extraction Parameters - should be scaled from nominal circle radius - use SetParametersFromRadius(radius) to reset them from a new radius
    public CircleExtractionMethod desiredExtractionMethod = CircleExtractionMethod.CylinderAndPlane;
    public double radialOffset = 0.1;       // distance from nomianl circle to the in / out radial bands - scaled from nominal Radius
    public double radialBandWidth = 0.1;    // band that is created - sides are established by (nom radius +/- offset) +/- (width) - scaled from nominal Radius
    public double depthOffset = 0.1;        // distance from circle center plane to the depth bands - scaled from nominal Radius
    public double depthBandWidth = 0.4;     // band that is created - sides are established by 0 +/- (offset + width)   - scaled from nominal Radius
    public bool NoiseFilter;
    public bool UseBoundaryPoints;
    public GARSALIA.Geometry.Plane projectionPlaneInWorld;
    /// <summary>
    /// Returns one box centred on the nominal frame's origin, symmetric in x, y and z, that bounds
    /// every band the filters below can select.
    /// </summary>
    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        double radialExtent = typedNominal.Radius;

        // With a supplied projection plane no outer plane band is gathered, so the box stops at
        // the nominal radius instead of reaching past it.
        if (projectionPlaneInWorld == null)
        {
            radialExtent += radialOffset + radialBandWidth;
        }

        // Example: radius 10 with the scaled parameters and no projection plane gives a radial
        // extent of about 12 and a depth extent of about 4, so the box spans about -12..12 in x
        // and y and -4..4 in z.
        double depthExtent = depthOffset + depthBandWidth;

        // A section cut only keeps a thin ring, so the box shrinks to radius plus tolerance and to
        // the planar tolerance in depth.
        if (desiredExtractionMethod == CircleExtractionMethod.SectionCut)
        {
            radialExtent = typedNominal.Radius + radialTol;
            depthExtent = planarTol;
        }

        var box = new BoundingBox(new NVector3(-radialExtent, -radialExtent, -depthExtent),
                                 new NVector3(radialExtent, radialExtent, depthExtent));
        return [box];
    }

    public override bool ExtractGeometry()
    {

        // Set before branching, so the requested method is recorded even when the chosen route
        // fails; Auto overwrites it below.
        SelectedExtractionMethod = desiredExtractionMethod;

        // A mesh takes precedence over desiredExtractionMethod; the point-based routes run only
        // when no mesh is set.
        if (mesh != null) // use mesh
        {
            return ExtractGeometryFromMesh();
        }


        if (desiredExtractionMethod == CircleExtractionMethod.CylinderAndPlane)
        {
            return ExtractGeometryCylinderAndPlane(out var _);
        }
        if (desiredExtractionMethod == CircleExtractionMethod.PlaneOnly)
        {
            return ExtractGeometryPlaneOnly();
        }
        if (desiredExtractionMethod == CircleExtractionMethod.SectionCut)
        {
            return ExtractGeometrySectionCut();
        }
        if (desiredExtractionMethod == CircleExtractionMethod.Auto)
        {
            // The cylinder-and-plane result is kept only when it succeeds and the cylinder fit's
            // coverage factor exceeds 0.2; coverage stays null when either fit failed.
            if (ExtractGeometryCylinderAndPlane(out var coverage))
            {
                if (coverage.HasValue)
                {
                    if (coverage > 0.2)
                    {
                        SelectedExtractionMethod = CircleExtractionMethod.CylinderAndPlane;
                        return true;
                    }
                }
            }
            // try plane only if cylinder and plane failed
            SelectedExtractionMethod = CircleExtractionMethod.PlaneOnly;
            // Both attempts write the same result fields, so the base ClearResults runs between
            // them.
            ClearResults();
            return ExtractGeometryPlaneOnly();
        }
        return false;
    }

    /// <summary>
    /// Returns false when the fitted radius differs from the nominal by more than
    /// CriticalSizeFactor times the nominal radius; a factor of zero or below turns the check off.
    /// Example: nominal 10 and factor 0.05 reject radius 10.6 but accept 10.4.
    /// </summary>
    private bool CheckCriticalSizes(Circle result)
    {
        if (CriticalSizeFactor <= 0)
        {
            return true;
        }
        var radialDelta = Math.Abs(result.Radius - typedNominal.Radius);
        if (radialDelta > typedNominal.Radius * CriticalSizeFactor)
        {
            logger.Info($"Circle extraction failed critical size check.  Radial delta = {radialDelta}");
            ReasonForExtractFailure = ExtractFailureReason.Actual_vs_Nominal_Size_Check_Failed;
            return false;
        }

        return true; // ok
    }

    /// <summary>
    /// Resolved on each access from the shared static provider instance.
    /// </summary>
    private IFeatureExtractionProvider provider => FeatureExtractionProviderInstance.featureExtractionProvider;
    /// <summary>
    /// Hands the cloud and the radial band settings to the provider's thin-geometry extraction,
    /// which fits in the nominal frame; the circle is then moved to world.
    /// </summary>
    private bool ExtractGeometryPlaneOnly()
    {
        var tempGeom = new Circle(); // temp geometry not actually used - but the extraction is geometry type specific.
        tempGeom.Radius = typedNominal.Radius;

        var tempCandidatePts = pointsInNominalGeom;
        var tempCandidateDirs = pointDirections;
        GeometryExtractionResult result = null;
        try
        {
            // The inner finally maps inputs and any outputs to world even when the provider
            // throws, so display data is populated before the outer catch returns false.
            try
            {
                result = provider.ExtractThinGeometryFromCloud(CancellationToken.None,
                                                               tempGeom,
                                                               pointsInNominalGeom,
                                                               pointDirections,
                                                               boundaryPointsInNominalGeom,
                                                               boundaryPointDirections,
                                                               radialOffset,
                                                               radialBandWidth,
                                                               NoiseFilter,
                                                               UseBoundaryPoints,
                                                               FeatureName);
            }
            finally
            {
                extractionPointsInWorld = tempCandidatePts.MapPointsToWorld(nominalGeometry.Frame, false);
                extractionDirsInWorld = tempCandidateDirs?.MapDirectionsToWorld(nominalGeometry.Frame, false);
                ringBandPointsInWorld = result?.RingBandPoints?.MapPointsToWorld(nominalGeometry.Frame, false);
                ringBandDirsInWorld = result?.RingBandDirections?.MapDirectionsToWorld(nominalGeometry.Frame, false);
                bestFitPointsInWorld = result?.BestFitPoints?.MapPointsToWorld(nominalGeometry.Frame, false);
                bestFitDirsInWorld = result?.BestFitDirections?.MapDirectionsToWorld(nominalGeometry.Frame, false);
            }
        }
        catch (Exception ex)
        {
            logger.Error($"Extract Geometry Plane only - exception caught: {ex}");
            return false;
        }

        // Also covers a null result left by a failed call.
        if (result?.Successful != true)
        {
            return false;
        }

        if (result.GeometryResult is not Circle resultC) return false;
        if (!CheckCriticalSizes(resultC)) return false;

        // Composes the nominal frame with the local fit frame to place the circle in world.
        resultC.Frame = nominalGeometry.Frame * resultC.Frame;

        extractedGeometryInWorld = resultC;
        extractionResults = new ErrorStatistics(result.MaxError, result.Rms);
        // The provider's best-fit points, not the raw candidates, are used for tolerance
        // evaluation.
        extractionPointsInWorldForGDT = bestFitPointsInWorld;
        extractionDirsInWorldForGDT = bestFitDirsInWorld;
        return true;
    }

    /// <summary>
    /// Mesh route: the nominal circle and mesh go straight to the provider, with no point filtering
    /// here.
    /// </summary>
    private bool ExtractGeometryFromMesh()
    {
        GeometryExtractionResult result = null;

        try
        {
            result = provider.ExtractThinGeometryFromMesh(CancellationToken.None,
                                                          typedNominal,
                                                          mesh,
                                                          radialOffset,
                                                          radialBandWidth,
                                                          NoiseFilter,
                                                          FeatureName);
        }
        catch (Exception ex)
        {
            logger.Error($"Extract Geometry Plane only - exception caught: {ex}");
            return false;
        }
        finally
        {
            // Stored as returned, with no frame mapping, on success and failure alike.
            ringBandPointsInWorld = result?.RingBandPoints;
            bestFitPointsInWorld = result?.BestFitPoints;
        }

        if (result?.Successful != true)
        {
            return false;
        }

        if (result.GeometryResult is not Circle resultC) return false;
        if (!CheckCriticalSizes(resultC)) return false;

        // Unlike the cloud routes, the circle's frame is stored as returned, without composing the
        // nominal frame.
        extractedGeometryInWorld = resultC;
        extractionResults = new ErrorStatistics(result.MaxError, result.Rms);
        return true;
    }

    /// <summary>
    /// Fits a cylinder to wall bands above and below the circle plane and a plane to a face ring,
    /// both in parallel tasks, then intersects them into a circle. cylinderCoverage is set only
    /// when both fits succeed.
    /// </summary>
    private bool ExtractGeometryCylinderAndPlane(out double? cylinderCoverage)
    {
        cylinderCoverage = null;
        var cylErrors = new List<double>();
        var planeErrors = new List<double>();

        var fitPointsPlane = new List<NVector3>();
        List<NVector3f> fitDirsPlane = null;

        var fitPointsCylinder = new List<NVector3>();
        List<NVector3f> fitDirsCylinder = null;
        GARSALIA.Geometry.Plane projectionPlane = null;
        // A supplied world projection plane replaces the plane fit, so no plane task is started.
        if (projectionPlaneInWorld != null)
        {
            projectionPlane = new(!nominalGeometry.Frame * projectionPlaneInWorld.Frame);
        }
        // start extraction of both cylinder and plane - the plane is optional so make that extraction a task
        var planeTask = projectionPlane == null ? Task.Run(() =>
        {
            // get points for the plane from Top and Bottom most points
            var (ptsInPlaneA, dirsInPlaneA) = FilterToCirclePlane(pointsInNominalGeom, pointDirections, planarTol, typedNominal.Radius + radialOffset, typedNominal.Radius + radialOffset + radialBandWidth);
            // Band B lies inside the nominal radius on the plane. Example: radius 10 with the
            // scaled parameters gives band A at radius 11..12 and band B at about 8..9.
            var depthMax = typedNominal.Radius - radialOffset;
            var depthMin = depthMax - radialBandWidth;

            var ptsInPlaneB = new List<NVector3>();
            List<NVector3f> dirsInPlaneB = null;
            // Band B is clamped at the centre and skipped entirely when radialOffset is at least
            // the radius.
            if (depthMin < 0) depthMin = 0;
            if (depthMax > 0)
            {
                (ptsInPlaneB, dirsInPlaneB) = FilterToCirclePlane(pointsInNominalGeom, pointDirections, planarTol, depthMin, depthMax);
            }

            // now use the bigger of the two to fit the plane
            var tempCandidatePts = ptsInPlaneA.Count > ptsInPlaneB.Count ? ptsInPlaneA : ptsInPlaneB;
            // Whichever band holds more points is used; on a tie band B wins.
            var tempCandidateDirs = ptsInPlaneA.Count > ptsInPlaneB.Count ? dirsInPlaneA : dirsInPlaneB;

            var planeFit = new PlaneFit();
            var planeGeom = new GARSALIA.Geometry.Plane();
            PushDataIntoFit(tempCandidatePts, tempCandidateDirs, planeFit, MaxPointCountInFit);
            planeFit.SetParamsFromGeometry(planeGeom);
            planeFit.SetDesiredPlaneDirection(planeGeom.Frame.GetZAxis());
            // A null plane makes the whole route return false after both tasks finish.
            if (!RunFitWithOutliersRemoved(planeFit)) return null;
            planeErrors.AddRange(planeFit.GetErrors());

            fitPointsPlane.AddRange(planeFit.GetPoints());
            // Directions are kept only when they pair one-to-one with the points, and are taken
            // reversed from the fit's probing directions.
            if (tempCandidateDirs.HasElements() && tempCandidateDirs.Count == tempCandidatePts.Count)
            {
                fitDirsPlane = planeFit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList();
            }
            return planeFit.GetGeometryFromParams() as GARSALIA.Geometry.Plane;
        }) : null;

        // Written inside the cylinder task and read only after its Result has been awaited.
        double? coverage = 0.0;
        var cylFitTask = Task.Run(() =>
        {
            // get all the circular points
            var depthMax = depthOffset;
            // With the filter's depth inversion these calls select two wall bands, at z from
            // -(depthOffset + depthBandWidth) to -depthOffset and from depthOffset to depthOffset
            // + depthBandWidth; radius 10 gives about -4..-1 and 1..4, each within radialTol of
            // the nominal radius.
            var depthMin = depthOffset + depthBandWidth;
            var (ptsCylA, dirsCylA) = FilterToCircleCylinder(pointsInNominalGeom, pointDirections, typedNominal.Radius, radialTol, depthMax, depthMin);
            var (ptsCylB, dirsCylB) = FilterToCircleCylinder(pointsInNominalGeom, pointDirections, typedNominal.Radius, radialTol, -depthMin, -depthMax);

            // The fuller band is used; on a tie band A wins.
            var fitPts = ptsCylB.Count > ptsCylA.Count ? ptsCylB : ptsCylA;
            var fitDirs = ptsCylB.Count > ptsCylA.Count ? dirsCylB : dirsCylA;

            // now use the bigger of the two to fit the cylinder
            var cylFit = new CylinderFit() { SetMeasuredOutsideAutomatically = false, MeasuredOutside = false };
            // The fit starts from the nominal radius, with inside or outside measurement fixed to
            // inside rather than detected.
            var cylGeom = new Cylinder()
            {
                Radius = typedNominal.Radius
            };

            PushDataIntoFit(fitPts, fitDirs, cylFit, MaxPointCountInFit);
            cylFit.SetParamsFromGeometry(cylGeom);
            if (!RunFitWithOutliersRemoved(cylFit)) return null;
            cylErrors.AddRange(cylFit.GetErrors());
            fitPointsCylinder.AddRange(cylFit.GetPoints());
            if (fitDirs.HasElements() && fitDirs.Count == fitPts.Count)
            {
                fitDirsCylinder = cylFit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList();
            }

            coverage = cylFit.GetCoverageFactor();
            logger.Info($"Cylinder extraction COVERAGE = {coverage}");
            return cylFit;
        }
        );

        // wait for both to be done
        var planeResult = projectionPlane ?? planeTask?.Result;
        var cylResult = cylFitTask.Result?.GetGeometryFromParams() as GARSALIA.Geometry.Cylinder;
        if (planeResult == null || cylResult == null) return false;

        cylinderCoverage = coverage;

        // Make circle geom - store it and return true
        if (!CircleFactory.MakeCircle(planeResult, cylResult, out var circResult, out _)) return false;
        // Reached only when CircleFactory.MakeCircle could form a circle from the plane and
        // cylinder.
        if (!CheckCriticalSizes(circResult)) return false;

        circResult.Frame = nominalGeometry.Frame * circResult.Frame;

        extractedGeometryInWorld = circResult;
        // The cylinder error list itself becomes the stored list, with plane errors appended after
        // the cylinder errors.
        extractionFitErrors = cylErrors;
        extractionFitErrors.AddRange(planeErrors);
        // The outlier count comes from the cylinder fit only.
        var outlierCount = cylFitTask.Result.ErrorStatistics.Outliers;
        extractionResults = new ErrorStatistics(extractionFitErrors);
        extractionResults.SetOutlierCount(outlierCount);

        // also store the best fit points and dirs in world for report display
        extractionPointsInWorld = fitPointsPlane.MapPointsToWorld(nominalGeometry.Frame, false);
        // Plane directions are stored only when they match the plane points; with a supplied
        // projection plane both lists are empty.
        if (fitDirsPlane.HasElements() && fitDirsPlane.Count == fitPointsPlane.Count)
        {
            extractionDirsInWorld = fitDirsPlane.MapDirectionsToWorld(nominalGeometry.Frame, false);
        }

        var transformedCircPlane = planeResult.MakeCopy();
        transformedCircPlane.Frame = nominalGeometry.Frame * transformedCircPlane.Frame;
        // Cylinder directions are added below only when they pair one-to-one with the cylinder
        // points.
        var pointsForGDT = fitDirsCylinder.HasElements() && fitDirsCylinder.Count == fitPointsCylinder.Count;
        extractionPointsInWorldForGDT = [];
        if (pointsForGDT)
        {
            // Needed when no plane directions were stored above, such as with a supplied
            // projection plane.
            extractionDirsInWorld ??= [];
            extractionDirsInWorldForGDT = [];
        }
        for (var i = 0; i < fitPointsCylinder.Count; i++)
        {
            var p = nominalGeometry.Frame * fitPointsCylinder[i];
            extractionPointsInWorld.Add(p);
            // Display points keep the cylinder points as measured, while the tolerance-evaluation
            // list projects each onto the fitted circle plane in world.
            extractionPointsInWorldForGDT.Add(transformedCircPlane.ProjectPointToPlane(p));
            if (pointsForGDT)
            {
                var d = nominalGeometry.Frame.MultiplyRot(fitDirsCylinder[i]);
                extractionDirsInWorld.Add(d);
                extractionDirsInWorldForGDT.Add(d);
            }
        }

        return true;
    }

    /// <summary>
    /// Fits a circle to one thin ring on the nominal plane, without a separate plane or cylinder
    /// fit.
    /// </summary>
    private bool ExtractGeometrySectionCut()
    {
        // Example: radius 10 and tolerance 0.5 keep points within 0.5 of the plane at radius
        // 9.5..10.5.
        var (ptsInCircle, dirsInCircle) = FilterToCirclePlane(pointsInNominalGeom, pointDirections, planarTol, typedNominal.Radius - radialTol, typedNominal.Radius + radialTol);
        var circFit = new CircleFit();
        var circGeom = new Circle() { Radius = typedNominal.Radius };
        var planeGeom = new GARSALIA.Geometry.Plane();
        PushDataIntoFit(ptsInCircle, dirsInCircle, circFit, MaxPointCountInFit, projectionPlane: planeGeom);
        circFit.SetParamsFromGeometry(circGeom);
        circFit.SetDesiredPlaneDirection(circGeom.Frame.GetZAxis());

        if (!RunFitWithOutliersRemoved(circFit)) return false;
        if (circFit.GetGeometryFromParams() is not Circle circResult) return false;
        if (!CheckCriticalSizes(circResult)) return false;

        circResult.Frame = nominalGeometry.Frame * circResult.Frame;
        extractedGeometryInWorld = circResult;
        extractionFitErrors = circFit.GetErrors().ToList();
        extractionResults = circFit.GetFitResults();

        extractionPointsInWorld = ptsInCircle.MapPointsToWorld(nominalGeometry.Frame, false);
        if (dirsInCircle.HasElements() && dirsInCircle.Count == ptsInCircle.Count)
        {
            extractionDirsInWorld = dirsInCircle.MapDirectionsToWorld(nominalGeometry.Frame, false);
        }
        // The filtered candidates, not only the fit's retained points, serve for both display and
        // tolerance evaluation.
        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;
        return true;
    }

    /// <summary>
    /// Keeps points within planarTol of the z = 0 plane, then those whose radius lies between
    /// radialMin and radialMax; directions are filtered alongside the points.
    /// </summary>
    public static (List<NVector3> points, List<NVector3f> normals) FilterToCirclePlane(List<NVector3> ptsInCirle,
                                                                                        List<NVector3f> dirsInCircle,
                                                                                        double planarTol,
                                                                                        double radialMin,
                                                                                        double radialMax)
    {
        (var ptsOnPlane, var dirsOnPlane) = FilterToPlaneByTolerance(ptsInCirle, dirsInCircle, 0, planarTol);
        (var ptsOnNarrowCyl, var dirsOnNarrowCyl) = FilterToCylinder(ptsOnPlane, dirsOnPlane, radialMin, radialMax);

        return (ptsOnNarrowCyl, dirsOnNarrowCyl);
    }

    /// <summary>
    /// Keeps points in a depth band, then those within radialTol of radius. Example: minDepth 1 and
    /// maxDepth 4 keep z from -4 to -1.
    /// </summary>
    public static (List<NVector3> points, List<NVector3f> normals) FilterToCircleCylinder(List<NVector3> ptsInCircle,
                                                                                           List<NVector3f> dirsInCircle,
                                                                                           double radius,
                                                                                           double radialTol,
                                                                                           double minDepth,
                                                                                           double maxDepth)
    {
        // use full tolerance for the elevation tolerance  - depth is inverted.
        (var ptsWithinBand, var dirsWithinBand) = FilterToPlane(ptsInCircle, dirsInCircle, -maxDepth, -minDepth);
        (var ptsOnCyl, var dirsOnCyl) = FilterToCylinderByTolerance(ptsWithinBand, dirsWithinBand, radius, radialTol);

        return (ptsOnCyl, dirsOnCyl);
    }
}
