using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Framework;

public partial class CloudSelectionCylinder
{
    internal CloudSelectionCylinder(NVector3f viewNormal, double directionFilterAngle, bool isAdditive, Ray ray, bool boundariesOnly)
        : base(viewNormal, directionFilterAngle, isAdditive, boundariesOnly)
    {
        Ray = new Ray(ray);
        _axisLine = new Line(ray);
    }

    /// <summary>
    /// A copy with the axis and the view normal moved by <paramref name="worldToFrame"/>.
    /// </summary>
    private CloudSelectionCylinder(CloudSelectionCylinder other, NTransform worldToFrame)
        : base(worldToFrame.MultiplyRot(other._viewNormal), other._directionFilterAngle, other.IsAdditive, other.ShowingBoundariesOnly)
    {
        ChunkIndicesToTest = other.ChunkIndicesToTest == null ? null : new HashSet<int>(other.ChunkIndicesToTest);
        Ray = new Ray(other.Ray);
        Ray.Transform(worldToFrame);
        _axisLine = new Line(other._axisLine) { Frame = worldToFrame * other._axisLine.Frame };
    }

    /// <summary>
    /// This cylinder expressed in the local coordinates of <paramref name="frame"/>.
    /// </summary>
    public override CloudSelectionVolume GetCopyMappedFromWorldToFrame(NTransform frame) => new CloudSelectionCylinder(this, !frame);
}
