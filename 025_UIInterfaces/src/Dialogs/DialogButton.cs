/*
 * Buttons a dialog can show or return. The later names are aliases, so OK equals Ok and UseDisk
 * equals DeleteSettings, and a switch cannot list two names that share a value.
 */
namespace UI.Interfaces.Dialogs
{
    public enum DialogButton
    {
        Ok,
        Yes,
        No,
        Save,
        Discard,
        Cancel,
        Confirm,
        Exit,
        Deactivate,
        LeaveAsIs,
        ResetToOne,
        Delete,
        SaveAs,
        Retry,
        DeleteSettings,
        OverwriteNewerSettings,
        DoNothing,
        None,
        Open,
        OK = Ok,
        NO = No,
        CancelOrClose = Cancel,
        OkayOrYes = Ok,
        Delete_Some = DeleteSettings,
        UseDisk = DeleteSettings,
        Overwrite = OverwriteNewerSettings,
        OverwriteDisk = OverwriteNewerSettings,
        Skip = DoNothing,
        Ignore = DoNothing
    }
}
