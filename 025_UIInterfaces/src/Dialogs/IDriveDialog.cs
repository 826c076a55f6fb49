namespace UI.Interfaces.Dialogs;

/// <summary>
/// Implemented by dialog view models so the dialog service can show, close and size them.
/// </summary>
public interface IDriveDialog
{
    event EventHandler CloseDialog;
    /// <summary>
    /// Returning false can keep the dialog open.
    /// </summary>
    bool Closing();
    void OnUserCanceled();
    string Title { get; }
    /// <summary>
    /// Closes without going through Closing.
    /// </summary>
    void ForceClose();
    bool CanResize { get; }
    bool SizeToContentManual { get; }

    /// <summary>
    /// If overridden, the key will be used to look up the corresponding View using 
    /// GarsaliaConstants.DialogMatchingViewSuffix, instead of using this object's type.
    /// </summary>
    string MatchingViewOverride { get; }
}
