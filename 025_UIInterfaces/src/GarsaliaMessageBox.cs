using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces;

/// <summary>
/// What a message box shows: texts, icon, up to three buttons with shortcut keys, and where it
/// opens. The view writes the clicked button to Result.
/// </summary>
public class GarsaliaMessageBox
{
    /// <summary>
    /// Where the box opens; the view maps CenterScreen, CenterOwner and Manual to the window's
    /// startup location and leaves the others at its default.
    /// </summary>
    public enum StartupLocation
    {
        None,
        Default,
        DEFAULT = Default,
        Centered,
        CenterScreen,
        CenterOwner,
        CenterParent,
        CenterOfPreviousWindow,
        MainWindow,
        Manual,
        DEFAULT_LOCATION = 9
    }

    public string Title { get; set; }
    public string Header { get; set; }
    public string Message { get; set; }
    public string IconResource { get; set; }
    public DialogIcon Type { get; set; }

    public DialogButton? LeftButton { get; set; }
    public DialogButton? MiddleButton { get; set; }
    public DialogButton? RightButton { get; set; }

    /// <summary>
    /// Shortcut letters; a zero char means no shortcut.
    /// </summary>
    public char LeftButtonShortcut { get; set; }
    public char MiddleButtonShortcut { get; set; }
    public char RightButtonShortcut { get; set; }

    public DialogButton? DefaultButton { get; set; }
    public DialogButton? CancelButton { get; set; }

    public StartupLocation Location { get; set; }

    /// <summary>
    /// The window to own the box; null means the active window.
    /// </summary>
    public IGarsaliaWindow PreferredOwner { get; set; }

    public DialogButton Result { get; set; }
}
