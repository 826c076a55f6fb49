/*
 * Kinds of toy view-model events. Every later name is an alias of one of the eight base values, so
 * Destroyed and ObjectDeletedEvent both equal Deleted, and a handler that tests for Deleted also
 * matches them.
 */
namespace UI.Interfaces.Data;

public enum ToyVmEvent
{
    Refresh,
    Dispose,
    Visibility,
    Connected,
    Locked,
    Deleted,
    LocationChanged,
    PropertiesChanged,
    // The names the raisers and the listeners use for the events above.
    DataRefreshed = Refresh,
    RefreshCascade = Refresh,
    ToyViewModelRefreshed = Refresh,
    VisibilityChanged = Visibility,
    InstrumentConnected = Connected,
    Lock = Locked,
    LockStateChanged = Locked,
    Destroyed = Deleted,
    ObjectDeletedEvent = Deleted,
    DisplayPropertiesChanged = PropertiesChanged,
    PropertyChanged = PropertiesChanged,
    LockChanged = Locked,
    DrawingUpdated = Refresh
}
