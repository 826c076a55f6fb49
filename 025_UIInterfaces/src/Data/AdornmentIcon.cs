namespace UI.Interfaces.Data;

public enum AdornmentIcon
{
	/// <summary>
	/// None is first, so an unset value means no icon.
	/// </summary>
	None,
	Computing,
	Dirty,
	Invalid,
	Exclamation,
	ApproximateAlignment,
	InstrumentConnected,
	InstrumentDisconnected,
	ActiveFrame,
	WouldBreakPhysicalToy,
	Info,
	SimulatedMeasurement
}
