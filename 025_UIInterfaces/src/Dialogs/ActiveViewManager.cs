namespace UI.Interfaces.Dialogs;

public enum StartOrStopOption
{
    Start,
    Stop
}

public enum OpenOrCloseOption
{
    Open,
    Close
}

/// <summary>
/// Result of a save; only NoErrors means the save succeeded.
/// </summary>
public enum SaveState
{
    NoErrors,
    AccessException,
    ErrorWritingFile,
    // The save's (FacadeManager, SaveProjectFileCommand) and its callers' names for the values above.
    AccessDenied = AccessException,
    SerializationFailure = ErrorWritingFile,
    WarningReadOnly = AccessException,
    ReadOnlyOrLocked = AccessException,
    Failure = ErrorWritingFile,
    Ok = NoErrors,
    Success = NoErrors
}
