using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Graphics;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;

namespace UI.Interfaces.Commands.Base;

/// <summary>
/// Lets a command ask for sweeps to be blocked while it is handled.
/// </summary>
public interface IBlockSweeps
{
	bool BlockSweeps { get; set; }
}

public interface ICommandBase : IBlockSweeps
{
	/// <summary>
	/// Contains details on where the Command could not execute if it returned false.
	/// </summary>
	Exception? CanExecuteException { get; }

	/// <summary>
	/// This method executes the command and performs the action
	/// </summary>
	void Do(CancellationToken cancelToken = default(CancellationToken));

	/// <summary>
	/// This method undoes the action that was taken upon execution of the command
	/// </summary>
	void Undo();

	/// <summary>
	/// This method re-executes the command and performs the action
	/// </summary>
	void Redo();

	/// <summary>
	/// This method calls Do() and handles error states and sets LastStart, LastEnd, and LastResult
	/// </summary>
	Task Run();

	/// <summary>
	/// Together with LastException, these hold the outcome of the most recent run.
	/// </summary>
	bool LastResult { get; set; }
	Exception? LastException { get; set; }
	/// <summary>
	/// When false, the command is not expected to be undone.
	/// </summary>
	bool CanUndo { get; set; }
	IFacade? Facade { get; set; }
	/// <summary>
	/// Both may be null until the command is attached to a facade and a runner.
	/// </summary>
	ICommandRunner? Runner { get; set; }
	DateTime LastStart { get; set; }
	DateTime LastEnd { get; set; }
	string Description { get; set; }

	IUpdateProgressViewModel ProgressUpdater { get; }
	IProgressDialogStatusUpdater StatusUpdater { get; }
	/// <summary>
	/// Tells the UI whether cancelling this command is offered.
	/// </summary>
	bool IsCancelable { get; }
	string? IconResource { get; }
	/// <summary>
	/// Commands nested in this one, exposed read-only to callers.
	/// </summary>
	IReadOnlyList<ICommandBase> NestedCommands { get; }

	/// <summary>
	/// Null when the command supplies no progress dialog behaviour.
	/// </summary>
	IProgressDialogBehavior? ProgressDialogBehavior { get; }
}
