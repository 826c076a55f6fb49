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
	SimulatedMeasurement,
	Hidden,
	NoIcon = None,
	InvalidIcon = Invalid,
	ToyIsInvalid = Invalid,
	TooFewReferences = Invalid,
	SimulatedIcon = SimulatedMeasurement,
	Working = Computing,
	Hourglass = Computing,
	ToyIsComputing = Computing,
	RecomputeNeeded = Dirty,
	ComputationRequired = Dirty,
	Approximate = ApproximateAlignment,
	Problem = Exclamation,
	Warning = Exclamation,
	AlertIcon = Exclamation,
	Frame = ActiveFrame,
	LoadingPoints = Computing,
	DisconnectClicker = InstrumentConnected,
	ConnectClicker = InstrumentDisconnected,
	Worklist = SimulatedMeasurement
}
