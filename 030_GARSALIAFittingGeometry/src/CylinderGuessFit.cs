/*
 * Fits a cylinder axis to points given relative to their centroid, solving for three frame
 * rotation angles plus an offset alpha along the frame X axis. SystemSolver drives the fit by
 * reading the unknowns through GetXFromObject, writing trial values through SetObjectFromX and
 * calling EvaluateSystem for residuals. EvaluateSystem also stores the radius, which Solve checks
 * afterwards.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Optimization;
using static GARSALIA.Core.DoubleExtensionMethods;

namespace GARSALIA.Fitting.Geometry;

public class CylinderGuessFit : ISolveable
{
    /// <summary>
    /// Held relative to the centroid; the frame below has its translation zeroed to match.
    /// </summary>
    readonly List<NVector3> points;
    readonly NTransform cylFrame;
    public bool fitSuccessful;
    public double fitMetric;
    double alpha = 1;
    double radius = 1;

    public CylinderGuessFit(
        IEnumerable<NVector3> ptsInCentroid,
        NTransform initialCylFrame)
    {
        points = [.. ptsInCentroid];
        cylFrame = initialCylFrame.MakeCopy();
        var zero = default(NVector3);
        // Only the rotation of the frame is solved, so the axis passes through the origin plus
        // alpha along X.
        cylFrame.SetTranslation(ref zero);
    }

    public bool Solve(CancellationToken cancelToken = default)
    {
        fitSuccessful = new SystemSolver(this)
        {
            SingularValueRatioTolerance = 0.001
        }.Solve(cancelToken);
        if (!fitSuccessful) return fitSuccessful;
        // The radius comes from the last residual evaluation; a nonpositive value counts as a
        // failed fit.
        if (radius <= 0) fitSuccessful = false;
        return fitSuccessful;
    }

    //------------------------------------------------------------

    public void GetSystemSize(out int variablesX, out int numberOfEquations)
    {
        variablesX = 4;
        // One equation per point, so rhsResult must be as long as points.
        numberOfEquations = points.Count;
    }

    public void GetPerturbationValues(double[] dx)
    {
        for (var i = 0; i < 4; ++i) dx[i] = 1e-4;
    }

    public void GetXFromObject(double[] x)
    {
        var ang = cylFrame.GetRotation();
        x[0] = ang.rX;
        x[1] = ang.rY;
        x[2] = ang.rZ;
        // Distance from the origin to the axis, measured along the frame X axis.
        x[3] = alpha;
    }

    public void SetObjectFromX(double[] x)
    {
        var nang = new NAngleVector(
            x[0], x[1], x[2]);
        cylFrame.SetRotation(nang);
        alpha = x[3];
    }

    public void EvaluateSystem(
        double[] rhsResult, bool finalEvaluation = false,
        CancellationToken cancelToken = default)
    {
        var Xaxis = cylFrame.GetXAxis();
        var Zaxis = cylFrame.GetZAxis();
        var metric = 0.0;
        var alpha_ = alpha;
        var alphaSqd = alpha * alpha;
        var pi = 0;
        foreach (var pt in points)
        {
            var ptOrg = pt;
            // Squared distance from the point to the axis through alpha·X along Z, valid because X
            // is perpendicular to Z. Example: point (3,0,0), X=(1,0,0), Z=(0,0,1), alpha 1 gives
            // 9-0-6+1 = 4 = 2².
            var res = pt.Dot(ref ptOrg)
                      - Square(Zaxis.Dot(ref ptOrg))
                      - 2 * alpha_ * Xaxis.Dot(ref ptOrg)
                      + alphaSqd;
            metric += res;
            rhsResult[pi++] = res;
        }

        var avg = metric / points.Count;
        // Subtracting the mean squared distance leaves each residual as its deviation from the
        // squared radius estimate.
        for (var i = 0; i < rhsResult.Length; ++i) rhsResult[i] -= avg;
        radius = SafeSqrt(avg);
    }
}
