using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// The solver view of the fit: the frame of the ellipse (origin, axis angles) and its sizes. The fit
/// itself runs in the geometry fit provider; these serve residual evaluation.
/// </summary>
public partial class EllipseFit
{
    public override void GetSystemSize(out int variablesX, out int numberOfEquations)
    {
        variablesX = FitSystemHelper.FrameVariables + 2;
        numberOfEquations = points.Count;
    }

    public override void GetPerturbationValues(double[] dx)
    {
        FitSystemHelper.GetPerturbation(dx, PerturbLength, PerturbAngle);
        dx[5] = dx[6] = PerturbLength;
    }

    public override void GetXFromObject(double[] x)
    {
        FitSystemHelper.GetFrameX(ellipseGeom.Frame, x);
        (x[5], x[6]) = (ellipseGeom.MajorAxis, ellipseGeom.MinorAxis);
    }

    public override void SetObjectFromX(double[] x)
    {
        FitSystemHelper.SetFrameX(ellipseGeom.Frame, x);
        (ellipseGeom.MajorAxis, ellipseGeom.MinorAxis) = (x[5], x[6]);
    }

    /// <summary>Probe-compensated signed distances from the current ellipse.</summary>
    public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
    {
        cancelToken.ThrowIfCancellationRequested();
        FitSystemHelper.ComputeErrors(points, ellipseGeom, p => IgnoreOffset ? 0 : p.offsetRadial, ProbeCompDirectionDiffersFromInwardPositiveOverride(), rhsResult);
    }
}
