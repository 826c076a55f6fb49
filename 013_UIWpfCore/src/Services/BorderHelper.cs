using System.Windows.Controls;
using System.Composition;
using UI.Interfaces.UI;

namespace UI.WpfCore.Services;

/// <summary>
/// Class to help perform <see cref="Border"/> related operations.
/// </summary>
[Export(typeof(IBorderHelper))]
public class BorderHelper : IBorderHelper{
    /// <inheritdoc />
    public Size GetActualSize(object border) {
        // Returns the size from the last layout pass, which is zero before the border is first
        // arranged.
        return border is Border actualBorder ? 
            new Size(actualBorder.ActualWidth, actualBorder.ActualHeight):default;
    }
}
