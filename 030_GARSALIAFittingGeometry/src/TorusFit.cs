using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public partial class TorusFit : GeometryFit
{
    private Torus torusGeom = new Torus();

    protected override bool ValidateGeometry()
    {
        return torusGeom.ValidateGeometry();
    }

    public Torus NominalTorus { private get; set; }

    public override bool GuessAndRunFit(CancellationToken cancelTokenIn = default)
    {
        return RunFit(cancelTokenIn);
    }

    /// <summary>
    /// Unlike the other fits, no centroid is computed first. The nominal torus, if set, seeds the
    /// provider.
    /// </summary>
    public override bool Guess(CancellationToken cancelTokenIn = default)
    {
        if(points.Count < GetRequiredPointCount())
            return false;

        IGeomFitProvider fitProvider = GeomFitProviderInstance.geomFitProvider;
        UnitsProfile unitsProfile = new UnitsProfile(); //Default

        bool ret = fitProvider.DoTorusFit(NominalTorus, !MeasuredOutside,
            points, TorusFitMethod.LeastSquares, unitsProfile, out Torus guessedTorus);
        if(!ret)
            return false;

        torusGeom.Set(guessedTorus);
        torusGeom.InwardPositiveNormals = !MeasuredOutside;
        AutoSetMeasuredOutsideIfNeeded();
        return ValidateGeometry();
    }

    public override bool RunFit(CancellationToken cancelTokenIn = default)
    {
        FitSuccessful = false;
        if(points.Count < GetRequiredPointCount())
            return false;


        IGeomFitProvider fitProvider = GeomFitProviderInstance.geomFitProvider;
        UnitsProfile unitsProfile = new UnitsProfile(); //Default

        if(IgnoreOffset)
        {
            foreach(FitPoint pt in points)
                pt.offset = 0;
        }

        // The nominal is preferred. Otherwise a copy of the current torus seeds the fit with the
        // current inward sense.
        Torus paramInput = NominalTorus ?? new Torus(torusGeom) { InwardPositiveNormals = !MeasuredOutside };

        FitSuccessful = fitProvider.DoTorusFit(paramInput, !MeasuredOutside,
            points, TorusFitMethod.LeastSquares, unitsProfile, out Torus fitTorus);

        if(FitSuccessful == false)
            return FitSuccessful;

        torusGeom.Set(fitTorus);
        // After a side change the torus is refit. If that refit fails, the earlier valid result
        // has already been replaced, and RunFit returns false.
        if(AutoSetMeasuredOutsideIfNeeded())
        {
            torusGeom.InwardPositiveNormals = !MeasuredOutside;
            FitSuccessful = fitProvider.DoTorusFit(torusGeom, !MeasuredOutside,
                points, TorusFitMethod.LeastSquares, unitsProfile, out fitTorus);
            if(FitSuccessful)
            {
                torusGeom.Set(fitTorus);
            }
        }

        if(FitSuccessful)
        {
            if (!ValidateGeometry())
            {
                FitSuccessful = false;
                return false;
            }

            // Must be set before the comparison below, which depends on it.
            torusGeom.InwardPositiveNormals = !MeasuredOutside;

            bool flipResults = ProbeCompDirectionDiffersFromInwardPositiveOverride();

            //Calculate errors and update the error values in the point class
            //Mainly copied from base class
            foreach(FitPoint pt in points)
            {
                // The torus uses pt.offset unprojected, while the slot uses offsetRadial on the
                // plane.
                pt.probeCompInput = new ProbeOffsetCompensationInput()
                {
                    probeCenter = pt.pt,
                    projectionResults = torusGeom.ProjectPoint(pt.pt, NVector3f.Invalid),

                    probeOffset = IgnoreOffset ? 0 : pt.offset,
                };

                //Always compensate for the unknown offset direction. Then flatten it out if not relevant
                pt.probeCompResult = ProbeOffsetHelper.CompensateForProbe(pt.probeCompInput, 0);
                if(flipResults)
                    pt.probeCompResult.ReverseSignedDistance();

                pt.error = pt.probeCompResult.signedDistance;
            }

            // Applied after the errors, so the signs already computed stay as they are.
            if(InwardPositiveNormalOverride is not null)
                torusGeom.InwardPositiveNormals = InwardPositiveNormalOverride.Value;

            ComputeStatistics();
        }

        return FitSuccessful;
    }

    public override void SetParamsFromGeometry(GeometryBase geomIn)
    {
        ComputeDataCentroidIfNeeded();
        if(geomIn is Torus cylinder)
        {
            torusGeom = cylinder.MakeCopy();
        }
    }

    protected override void GetGeometryFromParams(out GeometryBase geomOut)
    {
        geomOut = MakeProperGeometryType();
        if(geomOut is Torus cylinder)
        {
            cylinder.Set(torusGeom);
        }
    }

    protected override GeometryBase MakeProperGeometryType()
    {
        return new Torus();
    }

    public override int GetRequiredPointCount()
    {
        // At least seven points are required before either Guess or RunFit calls the provider.
        return 7;
    }

    //Need to override slightly
    protected override double? IsDirectionInward(NVector3 point, NVector3 direction)
    {
        //Get the direction from the first position in the group
        PointAndNormal ptnorm = torusGeom.ProjectPoint(point, NVector3f.Invalid);
        if(ptnorm == null)
            return null;

        double value = ptnorm.normal.Dot(direction); //Normals should always be in, dot product should return + value for inward, fix if not to maintain the same behavior
        // Positive always means inward, whichever way the torus normals point.
        return torusGeom.InwardPositiveNormals ? value : -value;
    }

    protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
    {
        //Cylinders--------------------------
        //This section should not do anything, since the code above already did it
        //We may think about it inverted though. The nominal torus direction determines the measured outside.
        //After RunFit, the measured outside gets changed to match the resulting cylinder direction.
        //The logic is to actually run the fit again in this case, with the new input since the torus direction changed. 
        //This way we refit the circles with the corrected +/- offsets in the sideways fit, to improve the plane fit
    }
}
