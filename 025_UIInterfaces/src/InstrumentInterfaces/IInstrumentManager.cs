using System.ComponentModel;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.Interfaces.InstrumentInterfaces;

public interface IInstrumentManager : IDisposable, INotifyPropertyChanged
{
    IInstrumentCamera InstrumentCamera { get; }
    List<IInstrumentToyViewModel> ConnectedInstruments { get; }
    IInstrumentToyViewModel PrimaryHudModel { get; set; }

    /// <summary>
    /// Should be called after the instrument panel has processed the change that is likely to affect display
    /// settings, for example a container cubby packet arriving on the transport. This feels a little off, but
    /// it also feels wrong to pepper all of the possible entry points with checks.
    /// </summary>
    void OnContainerContentsChanged();

    /// <summary>
    /// As with <see cref="OnContainerContentsChanged"/>, this can happen due to a container cubby packet arriving
    /// on the transport. In this case, it potentially changes the cursor (to a thumbs down if the limit is reached),
    /// and could also influence the instrument icon image (which may be represented differently if the limit is
    /// reached).
    /// </summary>
    void OnMeasurementLimitChanged(IMeasurementTarget target);

    IToolingManager ToolingManager { get; }
    void OnInstrumentWillConnect();
    void OnInstrumentDidDisconnect();
    IInstrumentSoundManager SoundManager { get; }
}

public enum InstrumentState
{
    Unknown,
    Normal,
    /// <summary>
    /// Error and the later members carry explicit values with gaps, so the numbers matter;
    /// reordering or inserting members would shift the implicit values that follow each explicit
    /// one.
    /// </summary>
    Error = 3,
    WaitingForController,
    NotReady,
    /// <summary>
    /// Searching is 11, so NotReady and WaitingForController take 5 and 4 implicitly from Error =
    /// 3.
    /// </summary>
    Searching = 11,
    WaitingForMove = 21,
    /// <summary>
    /// WaitingForStable and Measuring continue implicitly from 21 as 22 and 23.
    /// </summary>
    WaitingForStable,
    Measuring,
    ChangingFace = 28,
    /// <summary>
    /// WaitingForTarget and Driving continue implicitly from 28 as 29 and 30.
    /// </summary>
    WaitingForTarget,
    Driving,
    ActionProcessing = 31,
    CHANGEFACE = 32,
    Connected = 33,
    Jumping = 36,
    NotConnected = 38,
    Processing = 40,
    Scanning = 42,
    WaitingToFinishMeasurement = 47,
    FatalError = 48,
    NotResponding = 49,
    Parked = 50,
    Warning = 51,
    Wiring = 52,
    WarmingUp = 53,
    TotalStationLaserTrackerSmr = 54,
    ConnectedOk = Connected,
    SearchingTarget = Searching,
    WaitingForNextMeasurement = WaitingForMove,
    WaitingForStablePoint = WaitingForStable,
    NOTREADY = NotReady,
    SEARCHING = Searching,
    WAITINGFORMOVE = WaitingForMove,
    WAITINGFORSTABLE = WaitingForStable,
    MEASURING = Measuring,
    WAITINGFORTARGET = WaitingForTarget,
    DRIVING = Driving,
    // The live instrument view model's states: ready is made as Connected, driving to a feature
    // is Driving.
    READY = Connected,
    DrivingToFeature = Driving
}
