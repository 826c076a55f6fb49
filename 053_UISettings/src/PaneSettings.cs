/*
 * Holds the graphics panes' display settings and stores the two 3D pane cloud colours through the
 * Blur serializer.
 */
using GARSALIA.Core;
using UI.Settings.Base;

namespace UI.Settings
{
    /// <summary>
    /// Display settings of the graphics panes.
    /// </summary>
    [Setting(SettingType.Application), Blur(nameof(PaneSettings), 0)]
    public class PaneSettings : OverwriteSettingsProfile<PaneSettings>, IBlurSerializable
    {
        public PaneSettings()
        {
        }

        protected PaneSettings(BlurSerializer s)
        {
            // Reads the colours in the same order that Serialize writes them; changing only one of
            // the two orders swaps the colours of stored settings.
            Point3DPaneSettings.BoundaryCloudColor = s.ReadColor();
            Point3DPaneSettings.SfrBoundaryCloudColor = s.ReadColor();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(Point3DPaneSettings.BoundaryCloudColor);
            s.Write(Point3DPaneSettings.SfrBoundaryCloudColor);
        }

        public Point3DPaneSettings Point3DPaneSettings { get; } = new();
    }
}
