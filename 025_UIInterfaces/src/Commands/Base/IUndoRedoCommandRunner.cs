/*
 * A command runner that also exposes its undoer, redoer, active queued runner and clear-history
 * command.
 */
using System.Windows.Input;

namespace UI.Interfaces.Commands.Base;
public interface IUndoRedoCommandRunner : ICommandRunner
{
	ICommandUndoer Undoer { get; }
	ICommandRedoer Redoer { get; }
	IQueuedCommandRunner ActiveRunner { get; }
	ICommand ClearHistory { get; }
}
