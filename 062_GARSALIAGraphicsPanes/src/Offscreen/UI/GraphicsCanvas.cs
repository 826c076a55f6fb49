using GARSALIA.Graphics;

namespace GARSALIA.GraphicsPanes.Offscreen.UI
{
    /// <summary>
    /// Camera fitting on a pane that keeps the spherical (orbit) center: the view is refitted along
    /// the current view direction while the camera target stays where it is.
    /// </summary>
    public class GraphicsCanvas
    {
        private readonly IGraphicsPane _pane;

        public GraphicsCanvas(IGraphicsPane pane)
        {
            _pane = pane;
        }

        public Task AutoscaleAllObjectsAndKeepSphericalCenter() => AutoscaleToObjectsAndKeepSphericalCenter(null);

        /// <summary>A null list fits all objects of the pane.</summary>
        public Task AutoscaleToObjectsAndKeepSphericalCenter(List<object> obs) => Task.Run(() =>
        {
            CameraState current = _pane.GetCameraState();
            var dir = (current.Target - current.Position).Normalize();
            CameraState fit = _pane.GetAutoscaledCamera(dir, current.UpVector, obs);
            double distance = (fit.Target - fit.Position).Length();
            _pane.SetCameraState(CameraState.GetRepositionedCamera(fit, current.Target - dir * distance, dir, current.UpVector));
        });
    }
}
