using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Outcome of compensating a measured probe centre for the probe radius against a surface.
    /// </summary>
    [Blur("ProbeOffsetCompensationResult")]
    public class ProbeOffsetCompensationResult : IBlurSerializable
    {
        /// <summary>Projection of the probe centre onto the surface.</summary>
        public NVector3 projectedPoint;

        /// <summary>Projection moved by the uniform surface offset.</summary>
        public NVector3 offsetSurfacePoint;

        /// <summary>Contact point of the probe on the surface side of its centre.</summary>
        public NVector3 probeSufacePoint;

        /// <summary>Distance of the contact point from the surface along its normal.</summary>
        public double signedDistance;

        public ProbeOffsetCompensationResult()
        {
        }

        protected ProbeOffsetCompensationResult(BlurSerializer s)
        {
            projectedPoint = s.Read<NVector3>();
            offsetSurfacePoint = s.Read<NVector3>();
            probeSufacePoint = s.Read<NVector3>();
            signedDistance = s.ReadDouble();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(projectedPoint);
            s.Write(offsetSurfacePoint);
            s.Write(probeSufacePoint);
            s.Write(signedDistance);
        }

        /// <summary>Flips the sign of the distance, for surfaces probed from their other side.</summary>
        public void ReverseSignedDistance()
        {
            signedDistance = -signedDistance;
        }
    }
}
