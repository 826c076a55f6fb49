using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Projection
{
    public partial class ProjectionTask
    {
        /// <summary>
        /// The world axis deviations are reported along outside the total mode; Undefined (the default) reports the full distance.
        /// </summary>
        public ProjectionData.ProjectionDirection Axis { get; set; }

        /// <summary>
        /// The probed surface point: the projected point moved by the compensated signed distance along the normal.
        /// </summary>
        public NVector3 GetCompensatedPoint(ProjectionData pd) =>
            pd.Normal.IsValid() ? pd.ProjectedPoint + pd.UnitVector * pd.SignedDistance : pd.PointToProject;

        /// <summary>
        /// The deviation vector from the projected point to the compensated point.
        /// </summary>
        public NVector3 GetDelta(ProjectionData pd) => GetCompensatedPoint(pd) - pd.ProjectedPoint;

        /// <summary>
        /// Takes a target's projection of pd into pd: projected point, normal, signed distance compensated for the
        /// offsets (unless the handling ignores them), flags and target index. False when an earlier target's result is
        /// closer and the smallest error wins.
        /// </summary>
        bool Evaluate(ref ProjectionData pd, PointAndNormal pn, OffsetHandling offsetHandling, int projTgtIdx, string cadFeaturePath = null)
        {
            NVector3 normal = pn.normal.IsValid() ? pn.normal.Normalize() : NVector3.Invalid;
            if (normal.IsValid() && pd.Offset.LengthSquared() > 0 && normal.Dot(pd.Offset) < 0)
                normal = normal.Reverse();
            NVector3 delta = pd.PointToProject - pn.point;
            double distance = normal.IsValid() ? delta.Dot(normal) : delta.Length();

            double planar = GetPlanarOffset(pd);
            double radial = GetRadialOffset(pd);
            bool useRadial = planar == 0 && radial != 0 && offsetHandling == OffsetHandling.Radial;
            bool compensate = offsetHandling is not (OffsetHandling.Ignore or OffsetHandling.IgnoreCompensation or OffsetHandling.ProjectOnly
                or OffsetHandling.NotApplicable or OffsetHandling.None);
            if (compensate)
                distance -= (useRadial ? radial : planar) + _projectionSettings.SurfaceOffset;

            if (SmallestErrorShouldWin && pd.SignedDistance != double.MaxValue && Math.Abs(distance) >= Math.Abs(pd.SignedDistance))
                return false;

            pd.Reset();
            pd.ProjectedPoint = pn.point;
            pd.Normal = normal;
            pd.SignedDistance = distance;
            pd.SetProjectionTargetIndex(projTgtIdx);
            if (pn.edgeProjection || IsNearEdge(pn.point))
                pd.TurnOnEdgeProjection();
            if (pd.PlanarOffsetIndex == 0 && pd.RadialOffsetIndex == 0)
                pd.TurnOnZeroOffset();
            else if (useRadial)
                pd.TurnOnRadialOffset();
            if (cadFeaturePath != null)
                _cadProjectionFeaturePathOrNull = cadFeaturePath;
            return true;
        }

        bool IsNearEdge(NVector3 pt) =>
            _edgeDistThresholdSquared > 0 && _edges != null &&
            _edges.Values.Any(lines => lines.Any(l => (l.ProjectPointBoundedSnapToEnds(pt) - pt).LengthSquared() < _edgeDistThresholdSquared));
    }
}
