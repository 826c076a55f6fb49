namespace UI.Interfaces.Dialogs;

public enum StartOrStopOption
{
    Start,
    Stop
}

public enum OpenOrCloseOption
{
    Open,
    Close,
    OpenWatchWindow
}

/// <summary>
/// Result of a save; only NoErrors means the save succeeded.
/// </summary>
public enum SaveState
{
    NoErrors,
    AccessException,
    ErrorWritingFile,
    AccessDenied,
    SerializationFailure,
    WarningReadOnly,
    ReadOnlyOrLocked = WarningReadOnly,
    Failure = ErrorWritingFile,
    Ok = NoErrors,
    Success = NoErrors
}
