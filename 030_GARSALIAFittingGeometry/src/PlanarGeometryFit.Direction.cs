namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;

    public abstract partial class PlanarGeometryFit
    {
        /// <summary>
        /// The direction the plane normal should point, by the chosen mode: towards (or away from)
        /// the probe, towards a point on the positive side, or a given direction. Invalid when there
        /// is no preference.
        /// </summary>
        protected NVector3 GetDesiredPlaneDirection(NVector3 currentNormal)
        {
            switch (planeDirectionMode)
            {
                case PlaneDirectionModes.DesiredDirection:
                    return desiredPlaneDirection;
                case PlaneDirectionModes.PointOnPositiveSide:
                    if (!desiredPlaneDirectionPtOnPos.IsValid() || !DataCentroid.IsValid())
                        return NVector3.Invalid;
                    return (desiredPlaneDirectionPtOnPos - DataCentroid).Normalize();
                default:
                    // The probe travels against the surface normal, so the normal faces the probe
                    // when it opposes the probing direction.
                    NVector3 dir = GetAverageProbingDirectionOrApproachDirection();
                    if (!dir.IsValid())
                        return NVector3.Invalid;
                    return towardProbe ? dir.Reverse() : dir;
            }
        }
    }
}
