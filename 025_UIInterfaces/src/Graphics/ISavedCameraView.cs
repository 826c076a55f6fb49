/*
 * A named camera state that can be serialized, so a view can be saved and recalled by name.
 */
using GARSALIA.Core;
using GARSALIA.Graphics;

namespace UI.Interfaces.Graphics;

public interface ISavedCameraView : IBlurSerializable
{
    string Name { get; }
    CameraState CamState { get; }
}
