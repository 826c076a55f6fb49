/*
 * Supplies the colors for 3D graphics under the current theme, with separate background, edge and
 * select colors for printing.
 */
using System.Drawing;
using UI.Settings;

namespace UI.Interfaces.Managers;

public interface IColorThemeManager
{
    ColorTheme Current { get; }

    /// <summary>
    /// Screen and print variants come in pairs, so a printed view can use colors different from the
    /// on-screen ones.
    /// </summary>
    Color Graphics3DBackgroundColor { get; }
    Color Graphics3DBackgroundColorForPrinting { get; }
    
    Color Graphics3DEdgeColor { get; }
    Color Graphics3DEdgeColorForPrinting { get; }

    Color Graphics3DHighlightColor { get; }
    Color Graphics3DHighlectColor { get; }
    Color Graphics3DSelectColor { get; }
    Color Graphics3DSelectColorForPrinting { get; }

    Color Graphics3DSelectionBoxOutlineColor { get; }
    Color Graphics3DSelectionBoxFillColor { get; }

    Color Graphics3DPMITextColor { get; }
}
