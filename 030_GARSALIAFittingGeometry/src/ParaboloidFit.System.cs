/*
 * Fits a paraboloid stored as a focal point, a unit axis and a focal length. MakeParaboloid
 * rebuilds the shape from these for both residuals and output. SetParamsFromGeometry is its
 * inverse.
 */
namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using GARSALIA.Geometry;
    using System.Linq;
    using System.Threading;

    public partial class ParaboloidFit
    {
        /// <summary>The vertex lies one focal length behind the focal point.</summary>
        private Paraboloid MakeParaboloid()
        {
            var paraboloid = new Paraboloid { FocalLength = focalLength, InwardPositiveNormals = !MeasuredOutside };
            // Example: focal point (0,0,2), axis +Z and focal length 2 put the vertex at the
            // origin.
            paraboloid.Frame = new NTransform(localFocalPoint - direction * focalLength, direction);
            return paraboloid;
        }

        /// <summary>Probe-compensated signed distances from the paraboloid.</summary>
        public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();
            // The sign is never reversed here, and a fresh paraboloid is built on each call.
            FitSystemHelper.ComputeErrors(points, MakeParaboloid(), p => IgnoreOffset ? 0 : p.offset, false, rhsResult);
        }

        public override void SetParamsFromGeometry(GeometryBase geomIn)
        {
            ComputeDataCentroidIfNeeded();
            if (geomIn is not Paraboloid paraboloid)
                return;
            focalLength = paraboloid.FocalLength;
            direction = paraboloid.GetAxis().Normalize();
            // The geometry's origin is the vertex, so one focal length along the axis recovers the
            // focal point that MakeParaboloid starts from.
            localFocalPoint = paraboloid.GetOrigin() + direction * focalLength;
        }

        /// <summary>The paraboloid reaches as deep as the farthest point along the axis.</summary>
        protected override void GetGeometryFromParams(out GeometryBase geomOut)
        {
            Paraboloid paraboloid = MakeParaboloid();
            // With no points, Length keeps the paraboloid's default value. Example: axial depths
            // of 1, 3 and 2.5 give 3.
            if (points.Count > 0)
                paraboloid.Length = points.Max(p => (p.pt - paraboloid.GetOrigin()).Dot(direction));
            geomOut = paraboloid;
        }
    }
}
