using GARSALIA.Core;

namespace GARSALIA.Graphics;

public partial class CameraState
{
    /// <summary>
    /// The camera pose as a transform: origin at the eye, X along the view direction (eye to
    /// target), Y the up vector made square to X, Z = X cross Y.
    /// </summary>
    public NTransform GetCameraTransform()
    {
        NVector3 x = (_target - _position).Normalize();
        NVector3 y = (_upVector - x * _upVector.Dot(x)).Normalize();
        var transform = new NTransform(_position);
        transform.SetAxes(x, y, x.Cross(y));
        return transform;
    }

    /// <summary>
    /// A camera at position looking along direction with the given up vector; the target lies
    /// DesiredDistToFieldWidthRatio field widths ahead and the field is square.
    /// </summary>
    public static CameraState GetFreeLookCamera(NVector3 position, NVector3 direction, NVector3 upVector, double fieldWidth)
    {
        NVector3 x = direction.Normalize();
        NVector3 target = position + x * (fieldWidth * DesiredDistToFieldWidthRatio);
        return InnerGetCameraDirect(fieldWidth, fieldWidth, 0.0, position, target, (upVector - x * upVector.Dot(x)).Normalize());
    }

    /// <summary>
    /// The camera moved to a new pose, keeping its field sizes, near limit and eye-to-target
    /// distance.
    /// </summary>
    public static CameraState GetRepositionedCamera(CameraState camera, NVector3 position, NVector3 direction, NVector3 upVector)
    {
        NVector3 x = direction.Normalize();
        double distance = (camera._target - camera._position).Length();
        return InnerGetCameraDirect(camera._fieldWidth, camera._fieldHeight, camera._nearLimit, position, position + x * distance,
            (upVector - x * upVector.Dot(x)).Normalize());
    }
}
