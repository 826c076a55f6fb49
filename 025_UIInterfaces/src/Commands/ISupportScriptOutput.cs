/*
 * A script output target with its text, file path, ExecutionState events, an executing flag and a
 * unit test id.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Commands;

public interface ISupportScriptOutput
{
	string ExecutionOutput { get; set; }
	string FilePath { get; set; }
	EventManager<ExecutionState> EventManager { get; }
	bool Executing { get; }
	string? CurrentUnitTestId { get; set; }
}
