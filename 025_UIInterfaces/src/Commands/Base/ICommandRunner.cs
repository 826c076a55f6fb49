/*
 * Runs commands as tasks, with a CanRun check, a WaitForQueueToEmpty call that returns nothing,
 * and cancellation.
 */
using System.ComponentModel;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands.Base;

public interface ICommandRunner : IDisposable, INotifyPropertyChanged
{
	Task Run(ICommandBase cmd);
	bool CanRun(ICommandBase cmd);

	void WaitForQueueToEmpty();

	void Cancel();
}
