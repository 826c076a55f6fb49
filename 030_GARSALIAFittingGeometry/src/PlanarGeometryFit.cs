namespace GARSALIA.Fitting.Geometry
{
    using GARSALIA.Core;
    using System.Threading;

    public abstract partial class PlanarGeometryFit : GeometryFit
    {
        public NVector3 normal = new NVector3(0.0, 0.0, 1.0);

        private NVector3 desiredPlaneDirection = NVector3.Invalid;
        private NVector3 desiredPlaneDirectionPtOnPos = NVector3.Invalid;
        private PlaneDirectionModes planeDirectionMode;
        private bool towardProbe;

        public PlanarGeometryFit()
        {
            SetDesiredPlaneDirectionFromProbingOrApproachDirection(true);
            MeasuredOnPositiveNormalSide = true;
            IgnorePlanarOffset = false;
            ReverseFinalPlaneNormal = false;
        }

        public void SetDesiredPlaneDirectionFromProbingOrApproachDirection(bool towardProbe = true)
        {
            planeDirectionMode = PlaneDirectionModes.ProbingDirection;
            this.towardProbe = towardProbe;
        }

        public void SetDesiredPlaneDirectionByPointOnPosSide(NVector3 ptOnPos)
        {
            planeDirectionMode = PlaneDirectionModes.PointOnPositiveSide;
            desiredPlaneDirectionPtOnPos = ptOnPos;
        }

        public void SetDesiredPlaneDirection(NVector3 normalizedDir)
        {
            planeDirectionMode = PlaneDirectionModes.DesiredDirection;
            desiredPlaneDirection = normalizedDir;
        }

        public bool MeasuredOnPositiveNormalSide { get; set; }
        public bool IgnorePlanarOffset { get; set; }
        public bool ReverseFinalPlaneNormal { get; set; }
        // If we've forced a desired direction based on user hints, and our fit disagrees, then flip direction and re-run the full fit (allowing the planar offset to adjust, etc.)
        // This ensures manufacturer drawings don't flip from ID to OD, etc. by the fit algorithm, etc.
        // Note: When flagged, the caller can still optionally say "Ignore the offset" to only have the orientation flipped, but keep the planar offset to be symmetric
        // Note: See more comments in MeasuredGeometry.ResolveAxialPlaneForCylinderOrCone()

        public override bool RunFit(CancellationToken cancelTokenIn = default)
        {
            // After a successful fit, the normal is compared with the desired direction. If they
            // point opposite ways (negative dot product), the normal is reversed and the fit
            // re-run, unless IgnorePlanarOffset is set, in which case only the orientation flips.
            if (!base.RunFit(cancelTokenIn))
            {
                return false;
            }

            var fittedPlaneDir = normal;

            // An invalid returned direction means there is no preference, so no flip happens.
            NVector3 planeDirectionToCheck = GetDesiredPlaneDirection(fittedPlaneDir);

            if (planeDirectionToCheck.IsValid() && planeDirectionToCheck.Dot(fittedPlaneDir) < 0.0)
            {
                normal = normal.Reverse();

                // A failed re-fit leaves the normal reversed while the method returns false.
                if (!IgnorePlanarOffset && !base.RunFit(cancelTokenIn))
                {
                    return false;
                }
            }
            return true;
        }

        private enum PlaneDirectionModes
        {
            ProbingDirection,
            PointOnPositiveSide,
            DesiredDirection
        };
    }
}
