namespace GARSALIA.Instruments;

public enum eButtonHitType
{
    /// <summary>
    /// Values are explicit, so renumbering changes any stored or exchanged value.
    /// </summary>
    shortClick = 0,
    longHold = 1,
    dblClick = 2,
    disable = 3,
}

/// <summary>
/// For internal HUD use.  Do not call HUD directly from here nor attempt to retrieve these values from Hud directly.
/// This should be considered an internal type.
/// </summary>
public enum hudStatusType
{
    /// <summary>
    /// Members after unknown count up from 0 in order, so inserting a member shifts every later
    /// value.
    /// </summary>
    unknown = 0,
    connected,
    disconnected,
    error,
    searching,
    driving,
    waitingForTarget,
    notReady,
    ready,
    waitingForMove,
    waitingForStable,
    changingFace,
    measuring,
    measureStopped,
    acquisitionProfileChanged,
    waitingForLaserStabilize,
    waitingForInitialize,
    waitingForController,
    completedLaserStabilize,
    completedInitialize,
    completedController,
    precondition,
    warning,
    information,
    /// <summary>
    /// These last entries control dialog behaviour rather than describing instrument state.
    /// </summary>
    dontShowConnectionDialog,
    warningDontUnpopOnReady,
    AtmosphereChanged,
    BatteryCritical,
    BatteryLow,
    ButtonStatusUpdate,
    CHANGING_FACE,
    CameraNotAvailable,
    ClearButtonStatus,
    Closing,
    Connected,
    DRIVING_BUSY,
    DataProcessingError,
    DegradedOperation,
    Disconnected,
    DriveCompleted,
    DrivingUpdate,
    EntitlementChanged,
    ExternalPowerAdapterInUse,
    HawkEyeShutDown,
    INCLINIOMETER_BUSY,
    INCLINIOMETER_DONE,
    Initialize,
    InstrumentShutDown,
    MeasurementCompleted,
    NONE,
    Network_Disconnected,
    SEARCH_BUSY,
    TimeBaseUnavailable,
    UpdateNotAvaliable,
    hudTypePiersAckReceived,
    hudTypePiersCommandFailure,
    hudTypePiersConnectedLocal,
    hudTypePiersInformation,
    hudTypePiersMeasureDone,
    hudTypePiersMeasureReady,
    hudTypePiersMeasureReadyOmitGui,
    hudTypePiersMeasuring,
    hudTypePiersMoveTo,
    hudTypePiersNotConnected,
    hudTypePiersPreCondition,
    hudTypePiersWaitForAck,
    hudTypePiersWaitForMove,
    hudTypePiersWaitForStable,
    hudTypePiersWarning,
    hudTypePiersWarningLine2,
}

public enum procWaitStatus
{
    /// <summary>
    /// pw_waiting is 0; all other members are final results.
    /// </summary>
    pw_waiting = 0,
    pw_donesuccess,
    pw_donefail,
    pw_doneabort,
}
