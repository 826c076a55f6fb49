using GARSALIA.Core;
using GARSALIA.Graphics;

namespace GARSALIA.Tests.GDT;

/// <summary>
/// The camera pose rule the panes and instrument cameras rest on: the transform's X axis is the
/// view direction and its Y axis the up vector.
/// </summary>
public class CameraStateTests
{
    [Fact]
    public void A_free_look_camera_transform_gives_back_its_eye_direction_and_up()
    {
        CameraState camera = CameraState.GetFreeLookCamera(new NVector3(0, 0, 10), new NVector3(0, 0, -2), new NVector3(0, 1, 0), 4);

        NTransform pose = camera.GetCameraTransform();

        Assert.Equal(10.0, pose.GetTranslation().z, 9);
        Assert.Equal(-1.0, pose.GetXAxis().z, 9);
        Assert.Equal(1.0, pose.GetYAxis().y, 9);
        // The target lies 2.5 field widths ahead.
        Assert.Equal(0.0, camera.Target.z, 9);
    }

    [Fact]
    public void Blending_halfway_averages_the_field_width()
    {
        CameraState narrow = CameraState.GetFreeLookCamera(new NVector3(0, 0, 10), new NVector3(0, 0, -1), new NVector3(0, 1, 0), 2);
        CameraState wide = CameraState.GetFreeLookCamera(new NVector3(0, 0, 10), new NVector3(0, 0, -1), new NVector3(0, 1, 0), 6);

        Assert.Equal(4.0, CameraState.LERP(narrow, wide, 0.5).FieldWidth, 9);
    }
}
