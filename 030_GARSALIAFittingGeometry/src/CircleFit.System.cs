/*
 * Fits a circle in 3D from three values: localOrigin, normal and radius. SetParamsFromGeometry
 * loads them from a Circle, EvaluateSystem turns them into a radial and an out-of-plane residual
 * for each point, and GetGeometryFromParams builds a Circle back from them. IsDirectionInward uses
 * the same centre and normal to judge probing directions.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry
{
    public partial class CircleFit
    {
        /// <summary>
        /// Two equations per point: the in-plane radial error, with the radial probe offset taken
        /// towards the material, and the distance from the circle's plane.
        /// </summary>
        public override void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default)
        {
            NTransform toLocal = !new NTransform(localOrigin, normal);
            // rhsResult needs 2 × points.Count entries: slot 2i holds the radial residual and slot
            // 2i+1 the planar one.
            for (int i = 0; i < points.Count; i++)
            {
                cancelToken.ThrowIfCancellationRequested();
                FitPoint p = points[i];
                NVector3 local = toLocal * p.pt;
                double offset = IgnoreOffset ? 0 : p.offsetRadial;
                // Example: local (3,4,0.1), radius 4.9, offset 0.1 measured outside gives 5 − 4.9
                // − 0.1 = 0 radial, with 0.1 planar below.
                p.errorRadial = local.ZeroZComponent().Length() - radius - (MeasuredOutside ? offset : -offset);
                p.errorPlanar = local.z;
                // Only the radial part becomes the point's single error value.
                p.error = p.errorRadial;
                rhsResult[2 * i] = p.errorRadial;
                rhsResult[2 * i + 1] = p.errorPlanar;
            }
        }

        public override void SetParamsFromGeometry(GeometryBase geomIn)
        {
            // This runs before the type check, so the centroid is prepared even when a non-circle
            // leaves the parameters unchanged.
            ComputeDataCentroidIfNeeded();
            if (geomIn is not Circle circle)
                return;
            localOrigin = circle.GetOrigin();
            normal = circle.GetAxis().Normalize();
            radius = circle.Radius;
        }

        protected override void GetGeometryFromParams(out GeometryBase geomOut)
        {
            var circle = (Circle)MakeProperGeometryType();
            circle.Set(localOrigin, normal, radius);
            circle.InwardPositiveNormals = !MeasuredOutside;
            if (ReverseFinalPlaneNormal)
                circle.ReverseNormalDirection();
            geomOut = circle;
        }

        /// <summary>Positive when the direction points in towards the centre (a boss measured from outside).</summary>
        protected override double? IsDirectionInward(NVector3 point, NVector3 probingDirection)
        {
            NVector3 radial = point - localOrigin;
            // Removing the normal component leaves only the in-plane direction, which needs a
            // unit-length normal, as SetParamsFromGeometry makes it.
            radial -= normal * radial.Dot(normal);
            return -radial.Normalize().Dot(probingDirection);
        }
    }
}
