/*
 * Fits a sphere through a parameter vector of centre x, y, z and, unless LockRadius is set, the
 * radius. Guess seeds it from four farthest points through SphereFactory, falling back to the
 * distance from the point average to its farthest point. LockRadius cuts the unknowns from 4 to 3
 * in GetSystemSize, and the get, set and perturbation methods skip x[3] to match, so these must
 * change together. FlipMeasuredOutside moves the radius by twice the offset consensus.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

public partial class SphereFit : GeometryFit
{
    private NVector3 localOrigin;
    private double radius;

    // Uses factories (Sticky Origin) - No LockCenter option for Sphere
    public double? LockRadius { get; set; }

    public SphereFit()
    {
        LockRadius = null;
    }

    protected override bool ValidateGeometry()
    {
        return radius > 0.0;
    }

    public override bool Guess(CancellationToken cancelTokenIn = default)
    {
        ComputeDataCentroidIfNeeded();

        if(points.Count < GetRequiredPointCount())
            return false;

        Sphere sphere = null;
        string message = null;
        if(points.Select(p => p.pt).ToList().FindFarthestPoints(4, out List<NVector3> farthest) && SphereFactory.MakeSphere(farthest[0], farthest[1], farthest[2], farthest[3], ref sphere, ref message))
        {
            SetParamsFromGeometry(sphere);
        }

        if(sphere == null)
        {
            // Fallback: simple sphere fit to centroid distance
            List<NVector3> pts = points.Select(p => p.pt).ToList();
            NVector3 avg = pts.Avg();
            // The fallback only sets radius; the centre is left as it was.
            if(!pts.FindFarthestPoint(avg, out int idx))
                return false;

            radius = avg.Distance(points[idx].pt);
        }

        if(LockRadius != null)
        {
            radius = LockRadius.Value;
        }

        AutoSetMeasuredOutsideIfNeeded();
        // When the radius is not positive and auto-switching is allowed, FlipMeasuredOutside is
        // called with the current state as fromMOState before the property is toggled.
        if(!ValidateGeometry() && SetMeasuredOutsideAutomatically)
        {
            FlipMeasuredOutside(MeasuredOutside, !MeasuredOutside);
            MeasuredOutside = !MeasuredOutside;
        }

        return ValidateGeometry();
    }

    public override int GetRequiredPointCount()
    {
        return 4;
    }

    protected override GeometryBase MakeProperGeometryType()
    {
        return new Sphere();
    }

    public override void GetPerturbationValues(double[] dx)
    {
        dx[0] = PerturbLength;
        dx[1] = PerturbLength;
        dx[2] = PerturbLength;
        // With a locked radius no perturbation is written for x[3] and the radius is reset to
        // LockRadius here as well.
        if(LockRadius == null)
            dx[3] = PerturbLength;
        else
            radius = LockRadius.Value;
    }

    public override void GetXFromObject(double[] x)
    {
        x[0] = localOrigin.x;
        x[1] = localOrigin.y;
        x[2] = localOrigin.z;
        if(LockRadius==null) x[3] = radius;
    }

    public override void SetObjectFromX(double[] x)
    {
        localOrigin = new NVector3(x[0], x[1], x[2]);
        if (LockRadius == null) radius = x[3];
    }

    public override void GetSystemSize(out int variablesX, out int numberOfEquations)
    {
        variablesX = LockRadius == null ? 4 : 3;
        numberOfEquations = points.Count;
    }

    protected override void FlipMeasuredOutside(bool fromMOState, bool toMOState)
    {
        if (fromMOState == toMOState)
            return;

        double? offset = GetOffsetConcensus();
        if (offset == null || offset == 0)
            return;
        // Example: offset 0.5 gives diff 1.0, so flipping to measured outside shrinks the radius
        // by 1.0 and flipping back grows it by 1.0.
        double diff = offset.Value * 2;

        if (toMOState)
            diff = -diff;

        radius += diff;
    }

    public override double? GetCoverageFactor()
    {
        return CheckCoverage.CheckSphere(GetPoints());
    }
}
