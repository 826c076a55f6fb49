using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// Shared pieces of the fits' solver systems: a frame as five variables (origin, then the axis as
/// spherical theta and phi) and the probe-compensated point errors against a geometry.
/// </summary>
internal static class FitSystemHelper
{
    public const int FrameVariables = 5;

    public static void GetPerturbation(double[] dx, double length, double angle)
    {
        dx[0] = dx[1] = dx[2] = length;
        dx[3] = dx[4] = angle;
    }

    public static void GetFrameX(NTransform frame, double[] x)
    {
        NVector3 o = frame.GetTranslation();
        var sph = new NVectorSpheric(frame.GetZAxis());
        (x[0], x[1], x[2], x[3], x[4]) = (o.x, o.y, o.z, sph.theta, sph.phi);
    }

    /// <summary>Sets origin and axis from x; the X axis stays as close to the old one as it can.</summary>
    public static void SetFrameX(NTransform frame, double[] x)
    {
        NVector3 z = new NVectorSpheric(1, x[3], x[4]).GetCartesian().Normalize();
        frame.SetOriginZAxisAndClockX(new NVector3(x[0], x[1], x[2]), z, frame.GetXAxis());
    }

    /// <summary>
    /// Each point's error is its probe-compensated signed distance from the geometry (reversed when
    /// asked); the errors also go to rhs when it is given.
    /// </summary>
    public static void ComputeErrors(List<FitPoint> points, GeometryBase geom, Func<FitPoint, double> offset, bool flipSign, double[] rhs = null)
    {
        for (int i = 0; i < points.Count; i++)
        {
            FitPoint p = points[i];
            p.probeCompInput = new ProbeOffsetCompensationInput
            {
                probeCenter = p.pt,
                projectionResults = geom.ProjectPoint(p.pt, NVector3f.Invalid),
                probeOffset = offset(p)
            };
            p.probeCompResult = ProbeOffsetHelper.CompensateForProbe(p.probeCompInput);
            if (flipSign)
                p.probeCompResult.ReverseSignedDistance();
            p.error = p.probeCompResult.signedDistance;
            if (rhs != null)
                rhs[i] = p.error;
        }
    }
}
