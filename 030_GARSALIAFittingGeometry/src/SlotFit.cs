using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// The slot fit is delegated to the shared fit provider. Direction is read back from the groups,
/// never kept here.
/// </summary>
public partial class SlotFit : PlanarGeometryFit
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SlotFit");
    public Slot ResultingSlot { get; set; } = new Slot(); //DO NOT STORE direction in this class. always go back to groups to get direction!

    //This must be set before calling fit
    //It must have enough detail to cover what is in the pattern (slot type, position, radius, spacing, etc)
    //Undefined/Unknown items will be fit...but don't set what can't be predicted!
    //It is recommended to use the same slot as the input. This version does not require the direction to be correct as it is 
    //   typically snug close to the surface and direction at the far side can drive the direction.
    public Slot NominalSlot { get; set; }

    protected override bool ValidateGeometry()
    {
        return ResultingSlot.ValidateGeometry();
    }

    public override bool GuessAndRunFit(CancellationToken cancelTokenIn = default)
    {
        return RunFit(cancelTokenIn);
    }

    /// <summary>
    /// Setup shared by Guess and RunFit. With IgnoreOffset it zeroes offsetRadial on the points
    /// themselves, and this persists after the fit.
    /// </summary>
    private bool PrepareForFit(out IGeomFitProvider fitProvider, out UnitsProfile unitsProfile,
        out Slot.TypeOfSlot slotType)
    {
        fitProvider = null;
        unitsProfile = null;
        slotType = Slot.TypeOfSlot.Invalid;

        ComputeDataCentroidIfNeeded();
        if(points.Count < GetRequiredPointCount())
            return false;

        fitProvider = GeomFitProviderInstance.geomFitProvider;
        unitsProfile = new UnitsProfile(); //Default

        if(IgnoreOffset)
        {
            foreach(FitPoint pt in points)
                pt.offsetRadial = 0;
        }

        // A slot type on the nominal wins over the one on the current result.
        slotType = NominalSlot?.SlotType ?? ResultingSlot.SlotType;

        return true; // success initializing
    }

    public override bool Guess(CancellationToken cancelTokenIn = default)
    {
        if(!PrepareForFit(out IGeomFitProvider fitProvider, out UnitsProfile unitsProfile, out Slot.TypeOfSlot slotType))
            return false;

        // Passing no nominal makes the provider fit every slot parameter from the points alone.
        bool ret = fitProvider.DoSlotFit(null, slotType, !MeasuredOutside,
            points, SlotFitMethod.LeastSquares, SlotFitType.Slot2D, unitsProfile, out Slot guessedSlot);
        // A result that fails validation counts as a failed guess.
        if(ret && guessedSlot != null && !guessedSlot.ValidateGeometry())
            ret = false;

        if(!ret || guessedSlot == null)
                return false;

        ResultingSlot.Set(guessedSlot);
        ResultingSlot.InwardPositiveNormals = !MeasuredOutside;
        AutoSetMeasuredOutsideIfNeeded();
        return ValidateGeometry();
    }

    public override bool RunFit(CancellationToken cancelTokenIn = default)
    {
        FitSuccessful = false;
        if(!PrepareForFit(out IGeomFitProvider fitProvider, out UnitsProfile unitsProfile, out Slot.TypeOfSlot slotType))
            return false;

        // NOTE: The FitProvider should only reference what is explicitly defined to be locked. All unknown items must be fit
        FitSuccessful = fitProvider.DoSlotFit(NominalSlot, slotType, !MeasuredOutside,
            points, SlotFitMethod.LeastSquares, SlotFitType.Slot2D, unitsProfile, out Slot fitSlot);
        if(FitSuccessful && !fitSlot.ValidateGeometry())
            FitSuccessful = false;

        // Marks that the measuring side was already flipped once, so the later side check does not
        // flip it back.
        bool hasAutoChange = false;
        if(FitSuccessful == false)
        {
            // One retry only, on the opposite measuring side. The nominal is updated so the
            // provider sees the same inward sense as the flag.
            if(SetMeasuredOutsideAutomatically)
            {
                //Flip
                MeasuredOutside = !MeasuredOutside;
                if(NominalSlot != null)
                    NominalSlot.InwardPositiveNormals = !MeasuredOutside;
                //Subsequent Section handles figuring out the other direction

                //Retry
                FitSuccessful = fitProvider.DoSlotFit(NominalSlot, slotType, !MeasuredOutside,
                    points, SlotFitMethod.LeastSquares, SlotFitType.Slot2D, unitsProfile, out fitSlot);
                if(FitSuccessful && fitSlot != null && !fitSlot.ValidateGeometry())
                    FitSuccessful = false;

                //Failed? Let it go
                if(FitSuccessful == false || fitSlot == null)
                    return false;

                // Reached only when the retry produced a valid slot.
                hasAutoChange = true;
                logger.Info(
                    $"Automatically switched in/out offset to avoid slot fit failure. MeasOutside = {MeasuredOutside}");
            }
            else
                return FitSuccessful;
        }

        // The provider result is copied into ResultingSlot, so fitSlot can be reused for the next
        // call.
        ResultingSlot.Set(fitSlot);

        //Do flip/retry if we measured on the wrong side of the plane relative to the nominal slot and we have cylinders involved.

        //if we auto changed, don't bother doing this again, although technically possible if the circle fit for the plane said the wrong thing
        if(!hasAutoChange && AutoSetMeasuredOutsideIfNeeded())
        {
            // We DID change the nominal slot, so we may need to refit it
            ResultingSlot.InwardPositiveNormals = !MeasuredOutside;

            // Refit seeded by the current result with the corrected side. If it fails, the earlier
            // valid result stays.
            bool refitSuccessful = fitProvider.DoSlotFit(ResultingSlot, slotType, !MeasuredOutside, points,
                SlotFitMethod.LeastSquares,
                SlotFitType.Slot2D, unitsProfile, out fitSlot);

            if(refitSuccessful) // if it failed, we still have our good answer from before.
            {
                ResultingSlot.Set(fitSlot);
            }
        }

        // The normal used for error signs is read from the slot after all refits.
        normal = ResultingSlot.GetDirection();

        //Draw a vector from the plane (used during fitting) to an external point
        //This determines direction for fit only, level set above is used for error sign and final geometry
        NVector3 desiredPlaneDirection = GetDesiredPlaneDirection(normal);
        if(desiredPlaneDirection.IsValid())
        {
            if(desiredPlaneDirection.Dot(normal) < 0) //if final ended opposite to the guess, flip back around to match
            {
                // The frame and the cached normal are flipped together so they stay in agreement.
                ResultingSlot.Frame.FlipZAxisWhilePreservingXAxis();
                normal = normal.Reverse(); //not quite so straightforward to flip a Vector.. redundant length effect?
            }
        }

        //If Active, shift along normal to center the pattern before calculating error
        double? offset = GetOffsetConcensus();
        if(IgnorePlanarOffset == false && offset != null && offset != 0)
        {
            // Example: a consensus offset of 0.5 measured on the positive-normal side shifts the
            // frame by -0.5 along Z. On the other side it shifts by +0.5.
            double planarOffset = -offset.Value;
            if(!MeasuredOnPositiveNormalSide)
                planarOffset = offset.Value;

            ResultingSlot.Frame.ShiftTranslationAlongZAxis(planarOffset);
            logger.Debug($"Applied Planar Offset to Slot after the fit: {offset}");
        }

        if(FitSuccessful)
        {
            if (!ValidateGeometry())
            {
                FitSuccessful = false;
                return false;
            }

            // Must be set before the comparison on the next line, which depends on it.
            ResultingSlot.InwardPositiveNormals = !MeasuredOutside;
            bool flipResults = ProbeCompDirectionDiffersFromInwardPositiveOverride();

            //Calculate errors and update the error values in the point class
            //Mainly copied from base class
            Plane plane = ResultingSlot.GetPlane();
            foreach (FitPoint pt in points)
            {
                // Points are projected onto the slot plane so compensation is in-plane only.
                // Without a plane the raw point is used.
                NVector3 centerToCenterPoint = plane?.ProjectPointToPlane(pt.pt) ?? pt.pt;

                pt.probeCompInput = new ProbeOffsetCompensationInput()
                {
                    probeCenter = centerToCenterPoint,
                    projectionResults = ResultingSlot.ProjectPoint(centerToCenterPoint, NVector3f.Invalid),

                    probeOffset = IgnoreOffset ? 0 : pt.offsetRadial
                };

                //Always compensate for the unknown offset direction. Then flatten it out if not relevant
                pt.probeCompResult = ProbeOffsetHelper.CompensateForProbe(pt.probeCompInput, 0);
                // Errors are flipped when the probe side disagrees with the override, so signs
                // follow the caller's convention.
                if(flipResults)
                    pt.probeCompResult.ReverseSignedDistance();

                pt.error = pt.probeCompResult.signedDistance;
            }

            // The override is applied after the errors, so it changes the reported normals but not
            // the signs just computed.
            if(InwardPositiveNormalOverride is not null)
                ResultingSlot.InwardPositiveNormals = InwardPositiveNormalOverride.Value;

            ComputeStatistics();
        }

        return FitSuccessful;
    }

    public override void SetParamsFromGeometry(GeometryBase geomIn)
    {
        ComputeDataCentroidIfNeeded();
        if(geomIn is Slot slot)
        {
            ResultingSlot.Set(slot);
        }
    }

    protected override void GetGeometryFromParams(out GeometryBase geomOut)
    {
        geomOut = MakeProperGeometryType();
        if(geomOut is Slot slot)
        {
            slot.Set(ResultingSlot);
            if(ReverseFinalPlaneNormal)
                slot.Frame.FlipZAxisWhilePreservingXAxis();
        }
    }

    protected override GeometryBase MakeProperGeometryType()
    {
        return new Slot();
    }
    public override int GetRequiredPointCount()
    {
        return 5;
    }

    //Need to override slightly
    protected override double? IsDirectionInward(NVector3 point, NVector3 direction)
    {
        //Get the direction from the first position in the group
        PointAndNormal ptnorm = ResultingSlot.ProjectPoint(point, NVector3f.Invalid);
        if(ptnorm == null)
            return null;

        double value = ptnorm.normal.Dot(direction); //Normals should always be in, dot product should return + value for inward, fix if not to maintain the same behavior
        // The sign is normalised so a positive value always means inward, whichever way the slot
        // normals point.
        return ResultingSlot.InwardPositiveNormals ? value : -value;
    }

    /// <summary>
    /// Intentionally empty. RunFit refits after a side change instead of adjusting parameters here.
    /// </summary>
    protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
    {
        //Cylinders--------------------------
        //This section should not do anything, since the code above already did it
        //We may think about it inverted though. The nominal slot cylinder direction determines the measured outside.
        //After RunFit, the measured outside gets changed to match the resulting cylinder direction.
        //The logic is to actually run the fit again in this case, with the new input since the cylinder direction changed. 
        //This way we refit the circles with the corrected +/- offsets in the sideways fit, to improve the plane fit
    }
}
