using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

public partial class ConvexFrustumCloudSelectionVolume
{
    /// <summary>
    /// This frustum expressed in the local coordinates of <paramref name="frame"/>: planes and view normal mapped.
    /// </summary>
    public override CloudSelectionVolume GetCopyMappedFromWorldToFrame(NTransform frame) =>
        new ConvexFrustumCloudSelectionVolume((!frame).MultiplyRot(_viewNormal), _directionFilterAngle, IsAdditive,
            Plane.MapCoefficientsToFrame(PlaneCoefficients, frame), ShowingBoundariesOnly)
        {
            ChunkIndicesToTest = ChunkIndicesToTest == null ? null : new HashSet<int>(ChunkIndicesToTest)
        };
}
