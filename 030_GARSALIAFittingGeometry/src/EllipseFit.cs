/*
 * Fits a planar ellipse to probe points through the shared geometry fit provider, keeping the
 * result in ellipseGeom. Guess makes a starting ellipse without a seed. RunFit seeds the provider
 * with the current ellipse and refits if the measured-outside state changes. It then orients the
 * normal, shifts the plane by the consensus offset, computes probe-compensated errors for each
 * point and finishes with statistics.
 */
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry;

public partial class EllipseFit : PlanarGeometryFit
{
    protected override bool ValidateGeometry()
    {
        return ellipseGeom.ValidateGeometry();
    }

    public override bool Guess(CancellationToken cancelTokenIn = default)
    {
        // With fewer than the three required points, no fit is attempted.
        if (points.Count < GetRequiredPointCount()) return false;
        var geomProv = GeomFitProviderInstance.geomFitProvider;
        var units = new UnitsProfile();
        // The first argument is the seed ellipse; Guess passes null, whereas RunFit passes the
        // current geometry.
        if (!geomProv.DoEllipseFit(null, !MeasuredOutside, points,
                EllipseFitMethod.LeastSquares, units, out var ellipse))
            return false;
        ellipseGeom.Set(ellipse);
        ellipseGeom.InwardPositiveNormals = !MeasuredOutside;
        // The return value is ignored here; Guess does not refit after a state change.
        AutoSetMeasuredOutsideIfNeeded();
        return ValidateGeometry();
    }

    public override bool RunFit(CancellationToken cancelTokenIn = default)
    {
        // Reset first, so every early return reports failure.
        FitSuccessful = false;
        if (points.Count < GetRequiredPointCount()) return false;
        var geomProv = GeomFitProviderInstance.geomFitProvider;
        var ellipseGuess = new Ellipse(ellipseGeom)
        {
            InwardPositiveNormals = !MeasuredOutside
        };
        GARSALIA.Core.UnitsProfile units = new();

        // This permanently zeroes each point's radial offset, so later fits see zero as well.
        if (IgnoreOffset)
            foreach (var pt in points)
                pt.offsetRadial = 0;

        FitSuccessful = geomProv.DoEllipseFit(ellipseGuess, !MeasuredOutside,
            points,
            EllipseFitMethod.LeastSquares,
            units, out var retEllipse);
        if (!FitSuccessful) return FitSuccessful;
        ellipseGeom.Set(retEllipse);
        //normal may have to flip after we fit and determine that it measured outside
        if (AutoSetMeasuredOutsideIfNeeded())
        {
            ellipseGeom.InwardPositiveNormals = !MeasuredOutside;
            FitSuccessful = geomProv.DoEllipseFit(ellipseGeom, !MeasuredOutside,
                points,
                EllipseFitMethod.LeastSquares, units, out retEllipse);
            if (FitSuccessful) ellipseGeom.Set(retEllipse);
        }

        normal = ellipseGeom.GetDirection();

        // we need to flip normals after the fit if we desire the opposite direction
        var desiredPlaneDirection = GetDesiredPlaneDirection(normal);
        // An invalid desired direction leaves the normal as fitted; a negative dot product means
        // the normal points into the opposite half-space.
        if (desiredPlaneDirection.IsValid() && desiredPlaneDirection.Dot(ref normal) < 0)
        {
            ellipseGeom.Frame.FlipZAxisWhilePreservingXAxis();
            normal = normal.Reverse();
        }

        // Planar offset apply
        if (!IgnorePlanarOffset)
        {
            var aggOffset = GetOffsetConcensus();
            // A null or zero consensus means no shift.
            if (aggOffset != null && aggOffset != 0)
            {
                // Points measured on the positive normal side move the plane against its Z axis.
                // Example: an offset of 0.5 on the positive side shifts it by -0.5.
                var planarOffset = -aggOffset.Value;
                //measured Normal Positive Side
                if (!MeasuredOnPositiveNormalSide) planarOffset = aggOffset.Value;
                ellipseGeom.Frame.ShiftTranslationAlongZAxis(planarOffset);
                logger.Debug($"Applied Planar Offset to Ellipse after the fit: {aggOffset}");
            }
        }

        // set probe comp for each point if allowed
        if (FitSuccessful)
        {
            if (!ValidateGeometry())
            {
                FitSuccessful = false;
                return false;
            }

            // Errors are computed with the sense implied by MeasuredOutside; any override is
            // applied only after that.
            ellipseGeom.InwardPositiveNormals = !MeasuredOutside;
            var reverseProbeDirs = ProbeCompDirectionDiffersFromInwardPositiveOverride();
            var plane = ellipseGeom.GetPlane();
            foreach (var pt in points)
            {
                //probe radius compensate. move the points along projected to edge to center
                var centroid = plane?.ProjectPointToPlane(pt.pt) ?? pt.pt;
                pt.probeCompInput = new ProbeOffsetCompensationInput
                {
                    probeCenter = centroid,
                    projectionResults = ellipseGeom.ProjectPoint(centroid),
                    probeOffset = IgnoreOffset ? 0 : pt.offsetRadial
                };
                pt.probeCompResult = ProbeOffsetHelper.CompensateForProbe(pt.probeCompInput, 0);
                // Keeps signed distances consistent when the probe compensation direction differs
                // from the override.
                if (reverseProbeDirs) pt.probeCompResult.ReverseSignedDistance();
                pt.error = pt.probeCompResult.signedDistance;
            }

            if (InwardPositiveNormalOverride != null)
                ellipseGeom.InwardPositiveNormals = InwardPositiveNormalOverride.Value;
            ComputeStatistics();
        }

        return FitSuccessful;
    }

    public override void SetParamsFromGeometry(GeometryBase geomIn)
    {
        ComputeDataCentroidIfNeeded();
        // The centroid is computed either way; input that is not an Ellipse leaves ellipseGeom
        // unchanged.
        if (geomIn is Ellipse ellipse)
            ellipseGeom = ellipse.MakeCopy();
    }

    protected override void GetGeometryFromParams(out GeometryBase geomOut)
    {
        geomOut = MakeProperGeometryType();
        if (geomOut is Ellipse e)
        {
            e.Set(ellipseGeom);
            // Only the returned copy is flipped; ellipseGeom keeps its normal.
            if (ReverseFinalPlaneNormal) e.Frame.FlipZAxisWhilePreservingXAxis();
        }
    }

    private Ellipse ellipseGeom = new();

    protected override GeometryBase MakeProperGeometryType()
    {
        return new Ellipse();
    }

    public override int GetRequiredPointCount() => 3;

    protected override double? IsDirectionInward(NVector3 point, NVector3 direction)
    {
        var pn = ellipseGeom.ProjectPoint(point);
        if (pn == null) return null;
        //normal direction is pointed inward to ellipse
        var inwardValue = pn.normal.Dot(ref direction);
        // A positive result means the direction points toward the ellipse interior; null means the
        // point could not be projected.
        return ellipseGeom.InwardPositiveNormals ? inwardValue : -inwardValue;
    }

    protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
    {
    }

    static readonly ILogIt logger = LogItFactory.Instance.GetLogger("EllipseFit");
}
