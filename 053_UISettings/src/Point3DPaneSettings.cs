using System.Drawing;

namespace UI.Settings
{
    /// <summary>
    /// Colours of the 3D pane: boundary points of a coloured cloud, and the cloud colour used for
    /// boundaries once its per-point colours are removed.
    /// </summary>
    public class Point3DPaneSettings
    {
        public Color BoundaryCloudColor { get; set; } = Color.FromArgb(255, 255, 165, 0);
        public Color SfrBoundaryCloudColor { get; set; } = Color.FromArgb(255, 133, 205, 219);
    }
}
