using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Commands;

/// <summary>
/// Unknown is first, so it is the default value of this enum.
/// </summary>
public enum ExecutionState
{
	Unknown,
	Initializing,
	Started,
	Stopped,
	Cancelled,

	/// <summary>
	/// This is a event that should be fired by the ScriptRunner when the UI should focus on the Camera, and place the focus out of script to avoid accidentally 
	/// executing an action for the script runner.
	/// </summary>
	SetFocusToMain,

	// Names the execution service fires and its listeners register under.
	NotRunning = Unknown,
	Idle = Unknown,
	AboutToRun = Initializing,
	Running = Started,
	ExecutionStarted = Started,
	Completed = Stopped,
	Aborted = Cancelled,
	TerminateRequested = Cancelled,
	ExecutionCanceled = Cancelled,
	PythonIsActiveWindow = SetFocusToMain,
	SetFocusToMainWindow = SetFocusToMain
}
