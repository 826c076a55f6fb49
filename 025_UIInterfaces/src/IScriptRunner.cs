/*
 * Runs scripts through bindable load, run and open commands or through awaitable calls that return
 * a string. The two LoadAndRun overloads take facade and script in opposite order, and the second
 * adds a unit test id. SpawnNewEngine takes the caller's CancellationTokenSource.
 */
using System.Windows.Input;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces;

public interface IScriptRunner : IViewBoss, IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
	ICommand OnLoadScript { get; }

	ICommand Run { get; }

	Task RunSync();

	ICommand OpenRunning { get; }

	Task<string> LoadAndRun(string script, IFacade facade);

	Task<string> LoadAndRun(IFacade facade, string script, string unitTestId);

	IGarsaliaWindow EditorWindow { get; }

	string CurrentFile { get; }

	Task SpawnNewEngine(string scriptFilePath, CancellationTokenSource ts);

	(bool, string) GetFileNameFromDialog(string? initialDirectory = null);

	Task<bool> SetScriptText(IFacade facade, string scriptText);

	string ExecutionOutput { get; set; }

	void ResetLogger();
}
