using GARSALIA.Core;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Commands;

/// <summary>
/// This logger is responsible for:
///		*  Being notified of the ExecuteCommands, UndoEvents, and RedoEvents
///		*  logging these events into a .scr ".inspectLog" file.  The file may not contain
///			all actions performed by the user because the UI is allowed to interpret
///			actions by creating more than one command.  This is analgous to macro
///			recording in tools like word where the action keys are not recorded
///			but the corresponding resulting instructions are included.
///		*  Allowing for snippets of the instructions to be saved off and played back.
///			For example, the CommandLogger could include snippets of replayable instructions
///			for each datum structure and tolerance that is created.
/// </summary>
public interface ICommandLogger : IDisposable
{
	/// <summary>
	/// Called after a command has run, so it can be written to the script log.
	/// </summary>
	void LogCommandRan(ICommandBase cmd);

	/// <summary>
	/// This is a facility to log specific actions (like the creation of a datum reference frame) to 
	/// a log command even if that the exact command that was run wasn't known ahead of time, or it doesn't
	/// make sense for the command to log itself.  For example:  Creating a frame might do a command for creating
	/// a fitting, followed by a command for creating a toy, followed by a command for adding the toy to the project.
	/// The command logger is smart enough to know to record a Create Datum Reference Frame command, but it could be
	/// argued that the command shouldn't know anything about the CommandLogger
	/// </summary>
	void LogActionRan(ISnippetDetail snippetDetail);

	/// <summary>
	/// Undo is logged as its own entry rather than by deleting the earlier run entry.
	/// </summary>
	void LogCommandUndone(ICommandBase cmd);

	/// <summary>
	/// Redo is likewise logged as its own entry, so the log keeps the full sequence of actions.
	/// </summary>
	void LogCommandRedone(ICommandBase cmd);

	/// <summary>
	/// Called when the undo and redo history is cleared, so the logger can react to that reset.
	/// </summary>
	void CommandHistoryCleared();

	/// <summary>
	/// When this is called, the commands will be logged under the parent's node as children so they can be collpased
	/// </summary>
	void LogLinkedCommandRan(ICommandBase parent, ICommandBase linked);

	/// <summary>
	/// Snippet details collected by this logger, for saving off and playing back parts of a
	/// session.
	/// </summary>
	ISnippetDetails SnippetDetails { get; }
}
