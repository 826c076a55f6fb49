using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// The Plane Fit. Requires (at least) 3 points in the group.
/// Design notes:
/// - A local coordinate system is used to get direction to avoid singularities in x
/// - Function errors are signed, with increasing, and decreasing representing going off the plane in the +z or -z direction
/// </summary>
public partial class PlaneFit : PlanarGeometryFit
{
    public PlaneFit() => SetMeasuredOutsideAutomatically = false;// Planes don't generally use offset (not useful)

    /// <summary>
    /// Seeds the plane from the three mutually farthest points, which keeps the frame well
    /// conditioned. Fails on fewer than three points or when no such triple is found.
    /// </summary>
    public override bool Guess(CancellationToken cancelTokenIn = default)

    {
        ComputeDataCentroidIfNeeded();
        if(points.Count < GetRequiredPointCount())
            return false;

        if(!points.Select(p => p.pt).ToList().Find3FarthestPoints(out int idx0, out int idx1, out int idx2))
            return false;

        Plane plane = new();
        // The first point becomes the origin, the second fixes the X axis and the third fixes the
        // XY plane, so the frame's Z axis is the seed normal.
        plane.Frame.SetOrigPtXAxisPtXYPlanePt(points[idx0].pt, points[idx1].pt, points[idx2].pt);

        NVector3 prefDirection = GetDesiredPlaneDirection(plane.Frame.GetZAxis());
        // An invalid preferred direction leaves the seed normal as the three points happened to
        // give it.
        if(prefDirection.IsValid())
        {
            // Only Z is flipped and X is kept, so heading stays stable between runs.
            if(prefDirection.Dot(plane.Frame.GetZAxis()) < 0)
                plane.Frame.FlipZAxisWhilePreservingXAxis();
        }

        SetParamsFromGeometry(plane);
        return true;
    }

    public override int GetRequiredPointCount()
    {
        return 3;
    }

    public enum FitType
    {
        LeastSquares,
        LeastSquaresMaxPoint,
        LeastSquaresMinPoint,
    }
    public FitType desiredFitType;
    public override bool RunFit(CancellationToken cancelTokenIn = default)
    {
        // Initial Least Squares Run
        if(!base.RunFit(cancelTokenIn))
            return false;

        //The above run only performs LS, any extra task performance follows

        //No error execution needed for LeastSquares
        if(desiredFitType == FitType.LeastSquares)
            return true;

        //All other Variations of fit simply modify the output of the LS. So we just move it.

        List<double> errors = (ReverseFinalPlaneNormal ? points.Select(p => -p.error) : points.Select(p => p.error)).ToList();
        // Errors are read in the sense of the final reported normal, so the shift moves toward the
        // side the caller sees as positive. Example: errors from -0.02 to +0.03 with
        // LeastSquaresMaxPoint give a shift of 0.03 and localD drops by 0.03.
        double min = errors.Min();
        double max = errors.Max();
        double shift = desiredFitType == FitType.LeastSquaresMinPoint ? min : max;

        //we ook at shifting the origin. since we are asking for the closest to the input we will adjust to the same direction. The same direction being defined by the user (pos or neg side)
        localD -= ReverseFinalPlaneNormal ? -shift : shift;

        // A zero step re-evaluates the system at the shifted plane so every point error matches
        // the moved plane. It runs without cancellation so errors and statistics never disagree.
        double[] empty = new double[points.Count];
        EvaluateSystem(empty, true, CancellationToken.None);
        ComputeStatistics();
        return true;
    }

    protected override GeometryBase MakeProperGeometryType()
    {
        return new BoundedPlane();
    }

    public override void GetSystemSize(out int variablesX, out int numberOfEquations)
    {
        variablesX = 3; //Plane, D, Heading, Pitch
        numberOfEquations = points.Count;
    }

    public override void GetPerturbationValues(double[] dx)
    {
        dx[0] = PerturbLength;
        dx[1] = PerturbAngle;
        dx[2] = PerturbAngle;
    }

    private double localD = 0;
    /// <summary>
    /// Slot order is offset along the normal, then theta, then phi. It must match
    /// GetPerturbationValues and SetObjectFromX.
    /// </summary>
    public override void GetXFromObject(double[] x)
    {
        NVectorSpheric sph = new(normal);
        x[0] = localD;
        x[1] = sph.theta;
        x[2] = sph.phi;
    }

    public override void SetObjectFromX(double[] x)
    {
        localD = x[0];
        // Unit length, so only the angles set the direction. Normalize removes round-off from the
        // conversion.
        NVectorSpheric sph = new(1, x[1], x[2]);
        normal = sph.GetCartesian().Normalize();
    }

    public List<List<NVector3>> GetBoundingPoints()
    {
        // Bounds come from the fitted plane so the box follows the measured points.
        Plane plane = GetGeometryFromParams() as Plane;  //this is "fit" not intent, so use this...not exact plane or other reference
        BoundedPlane boxPlane = new(plane);
        boxPlane.SetBoundingPoints(points.Select(n => n.pt), true);
        return boxPlane.BoundingXYSetsInPlaneFrame;
    }
    public override double? GetCoverageFactor()
    {
        return CheckCoverage.CheckPlane(GetPoints());
    }
}
