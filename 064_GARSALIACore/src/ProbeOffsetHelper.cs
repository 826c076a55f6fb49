using GARSALIA.Geometry;

namespace GARSALIA.Core
{
    /// <summary>
    /// Turns a probe centre and its projection onto a surface into the surface deviation measured by
    /// the probe's contact point.
    /// </summary>
    public static class ProbeOffsetHelper
    {
        /// <summary>
        /// The surface is first moved by uniformSurfaceOffset along its normal. The probe is taken to
        /// touch from the side its centre is on, so the contact point lies one probe radius from the
        /// centre towards the surface and the signed distance shrinks by that radius.
        /// </summary>
        public static ProbeOffsetCompensationResult CompensateForProbe(ProbeOffsetCompensationInput input, double uniformSurfaceOffset = 0.0)
        {
            NVector3 projected = input.projectionResults.point;
            NVector3 normal = input.projectionResults.normal;
            NVector3 toCenter = input.probeCenter - projected;
            // Edge projections and missing normals use the direction from the projection to the centre.
            if (input.projectionResults.edgeProjection || !normal.IsValid() || normal.IsZero())
                normal = toCenter.IsZero() ? NVector3.ZAxis : toCenter.Normalize();
            else
                normal = normal.Normalize();

            NVector3 offsetSurfacePoint = projected + normal * uniformSurfaceOffset;
            double centerDistance = toCenter.Dot(normal) - uniformSurfaceOffset;
            double side = centerDistance < 0 ? -1.0 : 1.0;
            return new ProbeOffsetCompensationResult
            {
                projectedPoint = projected,
                offsetSurfacePoint = offsetSurfacePoint,
                probeSufacePoint = input.probeCenter - normal * (side * input.probeOffset),
                signedDistance = centerDistance - side * input.probeOffset
            };
        }

        /// <summary>Signed distance of the probe contact point from the surface.</summary>
        public static double GetDistanceCompensatedForProbe(ProbeOffsetCompensationInput input)
        {
            return CompensateForProbe(input).signedDistance;
        }
    }
}
