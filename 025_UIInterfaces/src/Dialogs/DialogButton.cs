namespace UI.Interfaces.Dialogs
{
    /// <summary>
    /// The buttons a dialog can offer; which ones appear depends on the dialog.
    /// </summary>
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
        CancelOrClose,
        Ignore,
        OkayOrYes,
        Open,
        Overwrite,
        Skip,
        OK = Ok,
        NO = No,
        Delete_Some = 24
    }
}
