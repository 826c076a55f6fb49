using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

public partial class NonConvexFrustumCloudSelectionVolume
{
    /// <summary>
    /// This volume expressed in the local coordinates of <paramref name="frame"/>: near plane, polygon, centre of
    /// projection and view normal mapped.
    /// </summary>
    public override CloudSelectionVolume GetCopyMappedFromWorldToFrame(NTransform frame)
    {
        NTransform worldToFrame = !frame;
        return new NonConvexFrustumCloudSelectionVolume(worldToFrame.MultiplyRot(_viewNormal), _directionFilterAngle, IsAdditive,
            new Plane(worldToFrame * _nearPlane.Frame),
            double.IsNaN(_centerOfProjection.x) ? _centerOfProjection : worldToFrame.TransformPoint(_centerOfProjection),
            _polygon.Select(worldToFrame.TransformPoint).ToList(), ShowingBoundariesOnly)
        {
            ChunkIndicesToTest = ChunkIndicesToTest == null ? null : new HashSet<int>(ChunkIndicesToTest)
        };
    }
}
