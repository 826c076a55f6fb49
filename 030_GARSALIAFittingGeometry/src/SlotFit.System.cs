using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// The solver view of the fit: the frame of the slot (origin, axis angles) and its sizes. The fit
/// itself runs in the geometry fit provider; these serve residual evaluation.
/// </summary>
public partial class SlotFit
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
        FitSystemHelper.GetFrameX(ResultingSlot.Frame, x);
        (x[5], x[6]) = (ResultingSlot.Length, ResultingSlot.Width);
    }

    public override void SetObjectFromX(double[] x)
    {
        FitSystemHelper.SetFrameX(ResultingSlot.Frame, x);
        (ResultingSlot.Length, ResultingSlot.Width) = (x[5], x[6]);
    }

    /// <summary>Probe-compensated signed distances from the current slot.</summary>
    public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
    {
        cancelToken.ThrowIfCancellationRequested();
        FitSystemHelper.ComputeErrors(points, ResultingSlot, p => IgnoreOffset ? 0 : p.offsetRadial, ProbeCompDirectionDiffersFromInwardPositiveOverride(), rhsResult);
    }
}
