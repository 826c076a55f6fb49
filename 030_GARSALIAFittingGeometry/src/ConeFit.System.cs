using GARSALIA.Core;
using GARSALIA.Geometry;
using System.Linq;

namespace GARSALIA.Fitting.Geometry
{

    /// <summary>
    /// The solver view of the fit: the frame of the cone (origin, axis angles) and its sizes. The fit
    /// itself runs in the geometry fit provider; these serve residual evaluation.
    /// </summary>
    public partial class ConeFit
    {
        public override void GetSystemSize(out int variablesX, out int numberOfEquations)
        {
            variablesX = FitSystemHelper.FrameVariables + 1;
            numberOfEquations = points.Count;
        }

        public override void GetPerturbationValues(double[] dx)
        {
            FitSystemHelper.GetPerturbation(dx, PerturbLength, PerturbAngle);
            dx[5] = PerturbAngle;
        }

        public override void GetXFromObject(double[] x)
        {
            FitSystemHelper.GetFrameX(coneGeom.Frame, x);
            x[5] = coneGeom.IncludedAngle;
        }

        public override void SetObjectFromX(double[] x)
        {
            FitSystemHelper.SetFrameX(coneGeom.Frame, x);
            coneGeom.IncludedAngle = x[5];
        }

        /// <summary>Probe-compensated signed distances from the current cone.</summary>
        public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();
            FitSystemHelper.ComputeErrors(points, coneGeom, p => IgnoreOffset ? 0 : p.offset, ProbeCompDirectionDiffersFromInwardPositiveOverride(), rhsResult);
        }

        /// <summary>
        /// Included angle (degrees) of the cone around the given axis through the origin: the line
        /// of the points' distance from the axis against their position along it. zOffset is where
        /// that line meets the axis (the vertex); needFlip is set when the cone opens towards -Z.
        /// </summary>
        private static double EstimateConeAngleUsingAxis(List<NVector3> pts, NVector3 zAxis, NVector3 origin, out double zOffset, out bool needFlip)
        {
            var z = pts.Select(p => (p - origin).Dot(zAxis)).ToArray();
            var r = pts.Select(p => p.DistanceFromAxisToPointGivenStartAndDirection(origin, zAxis)).ToArray();
            double zm = z.Average(), rm = r.Average();
            double szz = z.Sum(v => (v - zm) * (v - zm)), szr = z.Select((v, i) => (v - zm) * (r[i] - rm)).Sum();
            double slope = szz > 0 ? szr / szz : 0;
            zOffset = slope != 0 ? zm - rm / slope : 0;
            needFlip = slope < 0;
            return 2 * Math.Atan(Math.Abs(slope)) * 180 / Math.PI;
        }
    }
}
