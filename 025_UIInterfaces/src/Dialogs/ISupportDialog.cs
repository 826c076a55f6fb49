namespace UI.Interfaces.Dialogs;

/// <summary>
/// Things that might be shown in a dialog should themselves support IDriveDialog.
/// </summary>
public interface ISupportDialog
{
    IDriveDialog Driver { get; }
}
