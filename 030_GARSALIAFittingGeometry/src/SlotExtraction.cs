/*
 * Fits a slot to measured data around a nominal slot and stores the fitted slot, its error
 * statistics and the points used on the base-class result fields. ExtractGeometry uses the mesh
 * path whenever a mesh is set; otherwise it runs the Thick, Thin or SectionCut strategy, and Auto
 * tries them in that order, clearing results between attempts. The cloud strategies work on a copy
 * of the nominal with an identity frame, so points stay in nominal-local coordinates, and they map
 * the result back with nominalGeometry.Frame. The band fields drive both the point filters and the
 * bounding box, and every fitted slot must pass CheckCriticalSizes.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry;

public class SlotExtraction : GeometryExtraction
{
    /// <summary>
    /// Several members share one underlying value, so a switch on this enum only needs to handle
    /// Auto, Thick, Thin and SectionCut. FiniteTheCenter matches none of those four, so with no
    /// mesh set ExtractGeometry returns false for it.
    /// </summary>
    public enum SlotExtractionMethod
    {
        Auto,
        Thick,
        Thin,
        SectionCut,
        SlotExtractionCylindric = Thick,
        SlotExtractionOBB = Thin,
        SlotExtractionSPLINE = SectionCut,
        SlotExtractionAuto = Auto,
        ThickAlgorithm = Thick,
        ThinAlgorithm = Thin,
        RadialRandomSearch = SectionCut,
        FiniteTheCenter = 6,
        PlaneCutPoints = SectionCut,
        Automatic = Auto
    }

    static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SlotExtraction");

    /// <summary>
    /// Chooses which strategy ExtractGeometry runs; the mesh path ignores it.
    /// </summary>
    public SlotExtractionMethod desiredExtractionMethod = SlotExtractionMethod.Thick;
    /// <summary>
    /// Records the strategy behind the latest result. In Auto mode it is set to SectionCut before
    /// that last attempt runs, so it names SectionCut even when that attempt fails.
    /// </summary>
    public SlotExtractionMethod SelectedExtractionMethod;


    /// <summary>
    /// Thick's plane filter keeps points whose signed radial distance from the slot edge lies
    /// between radialOffset and radialOffset + radialBandWidth. Thin and the mesh path pass both
    /// values to the provider.
    /// </summary>
    public double radialOffset = 0.1;
    public double radialBandWidth = 0.4;

    // the z offset to consider point onto the plane/upper plane.
    public double depthOffset = 0.1;
    // the depth range to consider point onto the plane/upper plane.
    public double depthBandWidth = 0.4;


    /// <summary>
    /// NoiseFilter and UseBoundaryPoints only affect the provider calls in the Thin and mesh paths.
    /// </summary>
    public bool NoiseFilter;
    public bool UseBoundaryPoints;
    
    /// <summary>
    /// When set, Thick uses this plane instead of fitting one, and the bounding box is not widened
    /// by the radial band.
    /// </summary>
    public Plane? projectionPlaneInWorld;

    public SlotExtraction(Slot nominalGeometryInWorld) : base(nominalGeometryInWorld)
    {
        // Sizes all four bands from the nominal width, replacing the field initializers. For
        // example, width 8 gives radialOffset 0.8, radialBandWidth 4, depthOffset 0.8 and
        // depthBandWidth about 2.4.
        SetParametersFromLength(nominalGeometryInWorld.Width, nominalGeometryInWorld.Width);
    }

    public new Slot typedNominal => nominalGeometry as Slot;

    /// <summary>
    /// Both tolerances read the same ExtractionTolerance, so changing it widens the planar and
    /// radial filters together.
    /// </summary>
    public double planarTol => ExtractionTolerance;
    public double radialTol => ExtractionTolerance;

    public void SetParametersFromLength(double lengthForPlane, double lengthForDepth)
    {
        radialOffset = lengthForPlane * 0.1;
        radialBandWidth = lengthForPlane * 0.5;

        depthOffset = lengthForDepth * 0.1;
        depthBandWidth = lengthForDepth * 0.30000000000000004;
    }

    /// <summary>
    /// Builds a single box centred on the nominal origin in nominal coordinates. For example, with
    /// length 20, width 8 and the constructor bands, expansion is 4.8, which gives half sizes 14.8,
    /// 8.8 and 0.8 + 2.4 = 3.2.
    /// </summary>
    protected override List<BoundingBox> GetBoundingBoxesInNominal()
    {
        // The box is widened only when Thick must fit its own plane, because that fit needs the
        // ring of points outside the slot edge.
        double expansion = projectionPlaneInWorld == null ? radialOffset + radialBandWidth : 0;

        double xHalf = typedNominal.Length / 2 + expansion;
        double yHalf = typedNominal.Width / 2 + expansion;

        double zHalf = depthOffset + depthBandWidth;

        // SectionCut uses only a thin slice within the tolerances, so it replaces the band-based
        // sizes whether or not a projection plane is set.
        if (desiredExtractionMethod == SlotExtractionMethod.SectionCut)
        {
            xHalf = typedNominal.Length / 2 + radialTol;
            yHalf = typedNominal.Width / 2 + radialTol;

            zHalf = planarTol;
        }

        BoundingBox bb = new(new NVector3(-xHalf, -yHalf, -zHalf),
        new NVector3(xHalf, yHalf, zHalf));
        return [bb];
    }

    public override bool ExtractGeometry()
    {
        // Set before dispatch so the non-Auto branches report the requested strategy.
        SelectedExtractionMethod = desiredExtractionMethod;

        // A mesh takes precedence over desiredExtractionMethod.
        if (mesh != null)
            return ExtractGeometryFromMesh();

        if (desiredExtractionMethod == SlotExtractionMethod.Thick)
            return ExtractGeometryThick();
        if (desiredExtractionMethod == SlotExtractionMethod.Thin)
            return ExtractGeometryThin();
        if (desiredExtractionMethod == SlotExtractionMethod.SectionCut)
            return ExtractGeometrySectionCut();
        if (desiredExtractionMethod == SlotExtractionMethod.Auto)
        {
            if (ExtractGeometryThick())
            {
                SelectedExtractionMethod = SlotExtractionMethod.Thick;
                return true;
            }

            // A failed attempt can already have written fields, for example Thin's finally block,
            // so they are cleared before the next strategy runs.
            ClearResults();
            if (ExtractGeometryThin())
            {
                SelectedExtractionMethod = SlotExtractionMethod.Thin;
                return true;
            }

            SelectedExtractionMethod = SlotExtractionMethod.SectionCut;
            ClearResults();
            return ExtractGeometrySectionCut();
        }

        return false;
    }

    /// <summary>
    /// Compares the fit with the nominal using a relative tolerance. For example, with nominal
    /// length 20 and factor 0.1 up to 2 is allowed, so a fitted length of 22.5 (delta 2.5) fails. A
    /// factor of zero or less turns the check off.
    /// </summary>
    bool CheckCriticalSizes(Slot result)
    {
        if (CriticalSizeFactor <= 0)
            return true;

        var lengthDelta = Math.Abs(result.Length - typedNominal.Length);
        if (lengthDelta > typedNominal.Length * CriticalSizeFactor)
        {
            logger.Info($"Slot extraction failed critical size check.  Length delta = {lengthDelta}");
            return false;
        }

        var widthDelta = Math.Abs(result.Width - typedNominal.Width);
        if (widthDelta > typedNominal.Width * CriticalSizeFactor)
        {
            logger.Info($"Slot extraction failed critical size check.  Width delta = {widthDelta}");
            return false;
        }

        return true;
    }

    IFeatureExtractionProvider provider => FeatureExtractionProviderInstance.featureExtractionProvider;

    /// <summary>
    /// Hands all nominal-local points to the provider without filtering them here, and lets the
    /// provider do the band selection.
    /// </summary>
    bool ExtractGeometryThin()
    {
        Slot localizedSlot = typedNominal.MakeCopy();
        localizedSlot.InwardPositiveNormals = false;
        // The points are already in nominal coordinates, so the slot copy is placed at the
        // identity frame to match them.
        localizedSlot.Frame.SetIdentity();

        List<NVector3> workingPlanePoints = pointsInNominalGeom;
        List<NVector3f> workingPlaneDirs = pointDirections;
        
        GeometryExtractionResult? extractionResult = null;
        try
        {
            try
            {
                extractionResult = provider.ExtractThinGeometryFromCloud(CancellationToken.None, localizedSlot, workingPlanePoints, pointDirections, boundaryPointsInNominalGeom, boundaryPointDirections, radialOffset, radialBandWidth, NoiseFilter, UseBoundaryPoints, FeatureName);
            }
            finally
            {
                // Runs even when the provider throws, so diagnostic point lists are published for
                // a failed attempt before the outer catch returns false.
                extractionPointsInWorld = workingPlanePoints.MapPointsToWorld(nominalGeometry.Frame);
                extractionDirsInWorld = workingPlaneDirs?.MapDirectionsToWorld(nominalGeometry.Frame);

                ringBandPointsInWorld = extractionResult?.RingBandPoints?.MapPointsToWorld(nominalGeometry.Frame);
                ringBandDirsInWorld = extractionResult?.RingBandDirections?.MapDirectionsToWorld(nominalGeometry.Frame);
                bestFitPointsInWorld = extractionResult?.BestFitPoints?.MapPointsToWorld(nominalGeometry.Frame);
                bestFitDirsInWorld = extractionResult?.BestFitDirections?.MapDirectionsToWorld(nominalGeometry.Frame);
            }
        }
        catch (Exception ex)
        {
            logger.Error($"ExtractGeometryThin - exception caught: {ex}");
            return false;
        }

        if (extractionResult?.Successful != true)
            return false;

        if (extractionResult.GeometryResult is not Slot result)
            return false;
        
        if (!CheckCriticalSizes(result))
            return false;

        // The provider's frame is relative to the nominal, so it is premultiplied by the nominal
        // frame to place the slot in world space.
        result.Frame = nominalGeometry.Frame * result.Frame;
        extractedGeometryInWorld = result;
        extractionResults = new ErrorStatistics(extractionResult.MaxError, extractionResult.Rms);
        // GD&T evaluation uses the provider's best-fit points rather than the full input cloud.
        extractionPointsInWorldForGDT = this.bestFitPointsInWorld;
        extractionDirsInWorldForGDT = this.bestFitDirsInWorld;

        return true;
    }

    /// <summary>
    /// Unlike the cloud paths, this keeps the copy's frame and stores the returned points and
    /// geometry without mapping them through nominalGeometry.Frame.
    /// </summary>
    bool ExtractGeometryFromMesh()
    {
        Slot localizedSlot = typedNominal.MakeCopy();
        localizedSlot.InwardPositiveNormals = false;

        GeometryExtractionResult? extractionResult = null;

        try
        {
            try
            {
                extractionResult = provider.ExtractThinGeometryFromMesh(CancellationToken.None, localizedSlot, mesh, radialOffset, radialBandWidth, NoiseFilter, FeatureName);
            }
            finally
            {
                ringBandPointsInWorld    = extractionResult?.RingBandPoints;
                bestFitPointsInWorld = extractionResult?.BestFitPoints;
            }
        }
        catch (Exception ex)
        {
            logger.Error($"ExtractGeometryThin - exception caught: {ex}");
            return false;
        }

        if (extractionResult?.Successful != true)
            return false;

        if (extractionResult.GeometryResult is not Slot result)
            return false;

        if (!CheckCriticalSizes(result))
            return false;

        extractedGeometryInWorld = result;
        extractionResults = new ErrorStatistics(extractionResult.MaxError, extractionResult.Rms);

        return true;
    }

    /// <summary>
    /// Runs a plane fit and a slot-edge fit at the same time. Each task writes only its own error,
    /// point and direction lists, and the method reads them only after the task Results join. The
    /// slot is then laid onto the plane.
    /// </summary>
    bool ExtractGeometryThick()
    {
        //  **************************  Start of legacy Brep and Probe only code  *************************

        Slot localizedSlot = typedNominal.MakeCopy();
        localizedSlot.InwardPositiveNormals = false;
        localizedSlot.Frame.SetIdentity();

        List<double> planeErrors = [];
        List<double> slotErrors = [];

        List<NVector3> fitPointsPlane = [];
        List<NVector3f>? fitDirsPlane = null;
        List<NVector3> fitPointsSlot = [];
        List<NVector3f>? fitDirsSlot = null;


        Plane? projectionPlaneLocal = null;
        if (projectionPlaneInWorld != null)
        {
            // Expresses the supplied world plane in the nominal's local frame so it matches the
            // local points.
            NTransform plToLocal = !nominalGeometry.Frame * projectionPlaneInWorld.Frame;
            projectionPlaneLocal = new Plane(plToLocal);
        }

        Task<Plane?>? planeTask = null;
        if (projectionPlaneLocal == null)
        {
            // Needed only when no projection plane is supplied.
            planeTask = Task.Run(() =>
            {
                // Filter points close to the slot in plane - not needed for cloud based extraction since all points are in the plane.
                List<NVector3> workingPlanePoints = pointsInNominalGeom;
                // Keeps points within planarTol of z = 0 whose signed radial distance is between
                // radialOffset and radialOffset + radialBandWidth, for example 0.8 to 4.8, which
                // is the surface ring around the slot.
                List<NVector3f> workingPlaneDirs = pointDirections;

                (workingPlanePoints, workingPlaneDirs) = FilterToSlotPlane(localizedSlot, workingPlanePoints, workingPlaneDirs, planarTol, radialOffset, radialOffset + radialBandWidth);

                PlaneFit planeFit = new();
                Plane planeInput = new();
                PushDataIntoFit(workingPlanePoints, workingPlaneDirs, planeFit, MaxPointCountInFit);
                planeFit.SetParamsFromGeometry(planeInput);
                // Gives the fit the default plane's Z axis as the preferred normal direction.
                planeFit.SetDesiredPlaneDirection(planeInput.Frame.GetZAxis());

                // A null return makes the whole Thick attempt fail at the null check below.
                if (!RunFitWithOutliersRemoved(planeFit))
                    return null;

                planeErrors.AddRange(planeFit.GetErrors());

                fitPointsPlane.AddRange(planeFit.GetPoints());
                // Directions are kept only when there is one per point, and they are taken as
                // reversed probing directions.
                if (workingPlaneDirs.HasElements() && workingPlaneDirs.Count == workingPlanePoints.Count)
                    fitDirsPlane = planeFit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList();

                return planeFit.GetGeometryFromParams() as Plane;
            });
        }

        Task<SlotFit?> slotTask = Task.Run(() =>
        {
            // For example, depthOffset 0.8 and depthBandWidth 2.4 give a depth band from 0.8 to
            // 3.2. The two calls below take the mirrored bands on either side of z = 0, each
            // within radialTol of the slot edge.
            double minZ = depthOffset;
            double maxZ = depthOffset + depthBandWidth;

            // only keep points between the planes.
            var (ptsUpper, dirsUpper) = FilterToSlotEdge(localizedSlot, pointsInNominalGeom, pointDirections, radialTol, minZ, maxZ);

            var (ptsLower, dirsLower) = FilterToSlotEdge(localizedSlot, pointsInNominalGeom, pointDirections, radialTol, -maxZ, -minZ);

            // The band with more points is fitted, and a tie goes to the upper band.
            List<NVector3> workingSlotPoints = ptsLower.Count > ptsUpper.Count ? ptsLower : ptsUpper;
            List<NVector3f> workingSlotDirs = ptsLower.Count > ptsUpper.Count ? dirsLower : dirsUpper;

            SlotFit slotFit = new()
            {
                SetMeasuredOutsideAutomatically = false,
                // Measure outside flag is handled in the params to preserve the setting during extraction  IMPORTANT this is explicitly set instead of true by default.
                MeasuredOutside = false
            };

            Slot slotInput = localizedSlot;
            slotFit.SetParamsFromGeometry(slotInput);

            PushDataIntoFit(workingSlotPoints, workingSlotDirs, slotFit, MaxPointCountInFit);
            if (!RunFitWithOutliersRemoved(slotFit))
                return null;

            slotErrors.AddRange(slotFit.GetErrors());

            fitPointsSlot.AddRange(slotFit.GetPoints());
            if (workingSlotDirs.HasElements() && workingSlotDirs.Count == workingSlotPoints.Count)
                fitDirsSlot = slotFit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList();

            return slotFit;
        });

        // Blocks until both tasks finish, and a supplied plane takes precedence over the fitted
        // one.
        Plane? plane = projectionPlaneLocal ?? planeTask?.Result;
        Slot? slot = slotTask.Result?.GetGeometryFromParams() as Slot;

        // **************************  End of legacy Brep and Probe only code  *************************
        if (plane == null || slot == null)
            return false;

        // orient the slot to the plane, keeping the slot X axis
        NTransform planeToLocalSlot = new();
        // Takes Z from the plane normal and X from the fitted slot, and moves the origin onto the
        // plane, so the slot lies in the surface rather than at the depth of the edge band.
        planeToLocalSlot.SetRotationZAxisXAxis(plane.GetDirection(), slot.Frame.GetXAxis());
        NVector3 halfWay = plane.ProjectPointToPlane(slot.GetOrigin());
        planeToLocalSlot.SetTranslation(ref halfWay);
        slot.Frame = planeToLocalSlot;

        // Only the frame changed above, so the check sees the fitted length and width.
        if (!CheckCriticalSizes(slot))
            return false;

        slot.Frame = nominalGeometry.Frame * slot.Frame;
        extractedGeometryInWorld = slot;

        // This reuses the planeErrors list and appends to it, so plane errors come first; when a
        // plane was supplied only slot errors are present.
        extractionFitErrors = planeErrors;
        extractionFitErrors.AddRange(slotErrors);
        // The outlier count comes from the slot fit alone.
        int outliers = slotTask.Result.ErrorStatistics.Outliers;

        extractionResults = new ErrorStatistics(extractionFitErrors);
        extractionResults.SetOutlierCount(outliers);

        // Make all point dir in world
        extractionPointsInWorld = fitPointsPlane.MapPointsToWorld(nominalGeometry.Frame);
        // Plane points lead the combined list, and their directions are mapped only when there is
        // one per point.
        if (fitDirsPlane != null && fitDirsPlane.HasElements() && fitDirsPlane.Count == fitPointsPlane.Count)
            extractionDirsInWorld = fitDirsPlane.MapDirectionsToWorld(nominalGeometry.Frame);

        // Slot directions are appended only when there is one per point. If plane directions were
        // absent, the list is created here and holds only slot directions.
        bool hasSlotDirections = fitDirsSlot != null && fitDirsSlot.HasElements() && fitDirsSlot.Count == fitPointsSlot.Count;

        // The GD&T lists receive only the slot edge points and not the plane points.
        extractionPointsInWorldForGDT = [];
        if (hasSlotDirections)
        {
            extractionDirsInWorld ??= new List<NVector3f>();
            extractionDirsInWorldForGDT = [];
        }

        for (int i = 0; i < fitPointsSlot.Count; i++)
        {
            NVector3 fitPointInWorld = nominalGeometry.Frame * fitPointsSlot[i];
            extractionPointsInWorld.Add(fitPointInWorld);
            extractionPointsInWorldForGDT.Add(fitPointInWorld);

            if (hasSlotDirections)
            {
                NVector3f fitDirInWorld = nominalGeometry.Frame.MultiplyRot(fitDirsSlot![i]);
                extractionDirsInWorld.Add(fitDirInWorld);
                extractionDirsInWorldForGDT.Add(fitDirInWorld);
            }
        }

        return true;
    }

    /// <summary>
    /// Fits one thin slice at z within ±planarTol and within radialTol of the edge, projecting the
    /// points onto a default plane inside PushDataIntoFit.
    /// </summary>
    bool ExtractGeometrySectionCut()
    {
        Slot localizedSlot = typedNominal.MakeCopy();
        localizedSlot.InwardPositiveNormals = false;
        localizedSlot.Frame.SetIdentity();

        var (workingSlotPoints, workingSlotDirs) = FilterToSlotEdge(localizedSlot, pointsInNominalGeom, pointDirections, radialTol, -planarTol, planarTol);

        SlotFit slotFit = new();
        Plane projectedPlane = new();
        PushDataIntoFit(workingSlotPoints, workingSlotDirs, slotFit, MaxPointCountInFit, projectedPlane);

        slotFit.SetParamsFromGeometry(localizedSlot);
        slotFit.SetDesiredPlaneDirection(localizedSlot.Frame.GetZAxis());

        if (!RunFitWithOutliersRemoved(slotFit))
            return false;

        if (slotFit.GetGeometryFromParams() is not Slot resultSlot)
            return false;

        if (!CheckCriticalSizes(resultSlot))
            return false;

        resultSlot.Frame = nominalGeometry.Frame * resultSlot.Frame;
        extractedGeometryInWorld = resultSlot;
        extractionFitErrors = slotFit.GetErrors().ToList();
        extractionResults = slotFit.GetFitResults();

        extractionPointsInWorld = workingSlotPoints.MapPointsToWorld(nominalGeometry.Frame);
        if (workingSlotDirs.HasElements() && workingSlotDirs.Count == workingSlotPoints.Count)
            extractionDirsInWorld = workingSlotDirs.MapDirectionsToWorld(nominalGeometry.Frame);

        // The GD&T fields share the same list instances as the extraction lists.
        extractionPointsInWorldForGDT = extractionPointsInWorld;
        extractionDirsInWorldForGDT = extractionDirsInWorld;

        return true;
    }

    /// <summary>
    /// Filters in two stages: first points within planarTol of z = 0, then points inside the given
    /// signed radial range.
    /// </summary>
    public static (List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot) FilterToSlotPlane(Slot slot, List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot, double planarTol, double radialMin, double radialMax)
    {
        var (ptInPlane, dirsInPlane) = FilterToPlaneByTolerance(ptsInSlot, dirsInSlot, 0, planarTol);
        (List<NVector3> ptInSlot, List<NVector3f> dirsInSlot2) = FilterToSlotRadially(slot, ptInPlane, dirsInPlane, radialMin, radialMax);

        return (ptInSlot, dirsInSlot2);
    }

    public static (List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot) FilterToSlotEdge(Slot slot, List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot,
        double radialTol, double minDepth, double maxDepth)
    {
        // The depth bounds are negated, so a request for depths 0.8 to 3.2 passes z bounds −3.2 to
        // −0.8 to FilterToPlane. The points are then limited to ±radialTol around the slot edge.
        var (ptInUpperPlane, dirsInUpperPlane) = FilterToPlane(ptsInSlot, dirsInSlot, -maxDepth, -minDepth);
        var (ptInSlot, dirsInSlot2) = FilterToSlotRadially(slot, ptInUpperPlane, dirsInUpperPlane, -radialTol, radialTol);

        return (ptInSlot, dirsInSlot2);
    }

    public static (List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot) FilterToSlotRadially(Slot slot, List<NVector3> ptsInSlot, List<NVector3f> dirsInSlot, double minSignedDist, double maxSignedDist)
    {
        // Directions are filtered by the same index as their points. A point whose projection
        // fails gives null and is dropped, and both range ends are inclusive.
        return FilterPointsAndDirections(ptsInSlot, dirsInSlot, (i) =>
        {
            NVector3 ptInSlot = ptsInSlot[i];
            return EvaluateRadialDistanceFromSlot(slot, ptInSlot) is double signedDistance && signedDistance >= minSignedDist && signedDistance <= maxSignedDist;
        });
    }

    static double? EvaluateRadialDistanceFromSlot(Slot slot, NVector3 ptInNominalSlot)
    {
        // Z is zeroed so the distance is measured in the slot's XY plane whatever the point's
        // depth. The projection is then passed to the probe-offset helper, which supplies the
        // signed distance.
        NVector3 centerInXYPlane = ptInNominalSlot.ZeroZComponent();
        var projection = slot.ProjectPoint(centerInXYPlane, NVector3f.Invalid);

        if (projection == null)
            return null;

        ProbeOffsetCompensationInput offsetProjectionInput = new()
        {
            probeCenter = centerInXYPlane,
            projectionResults = projection
        };

        var compensationResult = ProbeOffsetHelper.CompensateForProbe(offsetProjectionInput, 0);

        return compensationResult.signedDistance;
    }
}
