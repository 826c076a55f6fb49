namespace GARSALIA.Instruments;

public enum eButtonHitType
{
    /// <summary>
    /// Values are explicit, so renumbering changes any stored or exchanged value.
    /// </summary>
    shortClick = 0,
    longHold = 1,
    dblClick = 2,
    none = 4,
    doubleClick = dblClick,
    // The simulator's (063) hit type for a click on its window's buttons, looked up in a button set
    // that holds shortClick buttons.
    disable = shortClick,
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
    CameraNotAvailable,
    ClearButtonStatus,
    Closing,
    DataProcessingError = 34,
    DegradedOperation,
    DriveCompleted,
    DrivingUpdate,
    EntitlementChanged,
    ExternalPowerAdapterInUse,
    HawkEyeShutDown,
    INCLINIOMETER_BUSY,
    INCLINIOMETER_DONE,
    Initialize,
    InstrumentShutDown,
    TimeBaseUnavailable = 49,
    UpdateNotAvaliable,
    hudTypePiersMeasureDone = 55,
    hudTypePiersMeasureReadyOmitGui = 57,
    ActionProcessing = 70,
    Adjust_Instrument = 71,
    AlignmentComplete = 72,
    Cleared = 73,
    Correct_Orientation = 75,
    eStatusTypeError = 77,
    eStatusTypeISO_IEC_GUIDE_98_conformance_failure = 78,
    HSTATUS_QUEUED = 93,
    Illegal_Instrument_Position = 104,
    Instrument_Responding = 106,
    LiveMode = 107,
    MeasurementComplete = 108,
    Moving = 110,
    NeedSwapAccessoryOrProject = 111,
    NeedToResetMeasurementCount = 112,
    Operation_Failure = 113,
    Operation_Failure_Retry = 114,
    Processing = 116,
    Shutdown = 118,
    Tooling_Selected = 119,
    Turned_Off = 120,
    Wait_For_Instrument = 121,
    WaitingToFinishMeasurement = 122,
    Connected = connected,
    Disconnected = disconnected,
    Searching = searching,
    CHANGING_FACE = changingFace,
    Measuring = measuring,
    Precondition = precondition,
    // The tracker simulator's states (063): its Condition and MeasStatus members name the state each
    // one stands for, and Connect reports the connected and ready states.
    hudTypePiersConnectedLocal = connected,
    hudTypePiersMeasureReady = ready,
    hudTypePiersMeasuring = measuring,
    hudTypePiersMoveTo = waitingForTarget,
    hudTypePiersWaitForMove = waitingForMove,
    hudTypePiersWaitForStable = waitingForStable,
    hudTypePiersWaitForAck = waitingForController,
    hudTypePiersAckReceived = completedController,
    hudTypePiersCommandFailure = error,
    hudTypePiersPreCondition = precondition,
    hudTypePiersWarning = warning,
    hudTypePiersWarningLine2 = warningDontUnpopOnReady,
    hudTypePiersInformation = information,
    hudTypePiersNotConnected = disconnected,
    // Closing the simulator window ends the connection from the instrument's side.
    Network_Disconnected = disconnected,
    MeasurementCompleted = hudTypePiersMeasureDone,
    // The host view model's (027 LiveInstrumentViewModel) names.
    Instrument_Ready = ready,
    Connection_Unexpectedly_Terminated = disconnected,
    Driving_To_Feature = driving,
    // The simulator's (063) busy states, and NONE, which it sends once a search, drive, face
    // change or level is over ("not busy anymore"): the instrument is ready again.
    SEARCH_BUSY = searching,
    DRIVING_BUSY = driving,
    NONE = ready,
    // The names EnumHelper.GetLocalizationKey matches, one for each state above, in its order.
    HSTATUS_UNKNOWN = unknown,
    HSTATUS_CONNECTED = connected,
    HSTATUS_DISCONNECTED = disconnected,
    HSTATUS_ERROR = error,
    HSTATUS_SEARCHING = searching,
    HSTATUS_DRIVING = driving,
    HSTATUS_WAITING_FOR_TARGET = waitingForTarget,
    HSTATUS_NOT_READY = notReady,
    HSTATUS_READY = ready,
    HSTATUS_WAITING_FOR_MOVE = waitingForMove,
    HSTATUS_WAITING_FOR_STABLE = waitingForStable,
    HSTATUS_CHANGING_FACE = changingFace,
    HSTATUS_MEASURING = measuring,
    HSTATUS_MEASUREMENT_STOPPED = measureStopped,
    HSTATUS_ACQUISITION_PROFILE_CHANGED = acquisitionProfileChanged,
    HSTATUS_WAITING_FOR_LASER_TO_STABILIZE = waitingForLaserStabilize,
    HSTATUS_WAITING_FOR_INITIALIZATION = waitingForInitialize,
    HSTATUS_WAITING_FOR_CONTROLLER = waitingForController,
    HSTATUS_COMPLETED_LASER_STABILIZATION = completedLaserStabilize,
    HSTATUS_COMPLETED_INITIALIZATION = completedInitialize,
    HSTATUS_COMPLETED_CONTROLLER = completedController,
    HSTATUS_PRE_CONDITION = precondition,
    HSTATUS_WARNING = warning,
    HSTATUS_INFORMATION = information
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
