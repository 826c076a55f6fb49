namespace UI.Interfaces.Data;

/// <summary>
/// Events carried by the toy view model event manager.
/// </summary>
public enum ToyVmEvent
{
    Refresh,
    Dispose,
    Visibility,
    Connected,
    Locked,
    Deleted,
    DataRefreshed,
    Destroyed,
    InstrumentConnected,
    LocationChanged,
    Lock,
    LockStateChanged,
    ObjectDeletedEvent,
    PropertiesChanged,
    RefreshCascade,
    ToyViewModelRefreshed,
    VisibilityChanged
}
