/*
 * Keeps the script output pane in step with a script execution service. The setter of
 * ExecutionService registers callbacks for four execution states and drops any earlier
 * registrations, and each callback goes through UpdateLastCompletedCommand. That method sets the
 * status text and pane title and tells the two commands and the Output binding to refresh. Output
 * is read from the static script logger rather than stored here, which is why refresh
 * notifications must be raised whenever it may have changed.
 */
using System;
using System.Windows.Input;
using BrasaVel.Data.Base;
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Scripting.Base;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.ViewModels;

/// <summary>
/// A viewmodel used to monitor when a script is running.
/// </summary>
/// <seealso cref="PaneViewModelBase"/>
public class ScriptRunningViewModel : PaneViewModelBase
{
    private IDisposable? _executionInitializingEventToken;
    private IDisposable? _executionStartedEventToken;
    private IDisposable? _executionStoppedEventToken;
    private IDisposable? _executionCancelledEventToken;
    private IExecutionService? _service;
    private DelegateCommand? _cancelExecution;
    private DelegateCommand? _clearOutput;
    private string? _lastCompletedCommand;
    private string? _title;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptRunningViewModel"/> class.
    /// </summary>
    /// <param name="facade">The facade.</param>
    public ScriptRunningViewModel(IFacade facade) : base(facade, false, false, false)
    {
        LastCompletedCommand = "";
        // The service comes from the injected script runner only when that runner is a
        // MainScriptingViewModel; otherwise it stays null and no state callbacks are registered.
        ExecutionService = (Injector.GetInstance<IScriptRunner>() as MainScriptingViewModel)?.Helper.ExecutionService;
    }
    public IExecutionService? ExecutionService
    {
        get => _service;
        set
        {
            // Null or an unchanged service is ignored, so callbacks are never registered twice for
            // the same service.
            if (_service == value || value == null) return;
            _service = value;
            // Old registrations are disposed first, so a replaced service can no longer update
            // this pane.
            _executionInitializingEventToken?.Dispose();
            _executionStartedEventToken?.Dispose();
            _executionStoppedEventToken?.Dispose();
            _executionCancelledEventToken?.Dispose();
            _executionInitializingEventToken =
                _service.EventManager.Register(ExecutionState.Initializing, () => UpdateLastCompletedCommand(ExecutionState.Initializing));
            _executionStartedEventToken =
                _service.EventManager.Register(ExecutionState.Started, () => UpdateLastCompletedCommand(ExecutionState.Started));
            _executionStoppedEventToken =
                _service.EventManager.Register(ExecutionState.Stopped, () => UpdateLastCompletedCommand(ExecutionState.Stopped));
            _executionCancelledEventToken =
                 _service.EventManager.Register(ExecutionState.Cancelled, () => UpdateLastCompletedCommand(ExecutionState.Cancelled));
            // Starts each new service from the Idle display: empty status and the plain Output
            // title.
            UpdateLastCompletedCommand(ExecutionState.Idle);
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Releases the four state registrations so the service no longer calls back into a disposed
    /// view model.
    /// </summary>
    protected override void OnDispose()
    {
        _executionInitializingEventToken?.Dispose();
        _executionStartedEventToken?.Dispose();
        _executionStoppedEventToken?.Dispose();
        _executionCancelledEventToken?.Dispose();
        base.OnDispose();
    }

    /// <summary>
    /// Gets the command for cancelling direct scripting after kicking off a command.
    /// </summary>
    public ICommand OnCancelExecution
    {
        get
        {
            _cancelExecution ??= new DelegateCommand(() =>
            {
                ExecutionService?.CancelExecution.Execute(null);
            }, () => ExecutionService is {Executing: true});
            return _cancelExecution;
        }
    }

    /// <summary>
    /// Gets the command to clear the output.
    /// </summary>
    public ICommand OnClearOutput
    {
        get
        {
            _clearOutput ??= new DelegateCommand(() =>
            {
                // When a receiver is attached, its output is cleared directly. Otherwise a logger
                // is set up on the service just to clear its output and is then terminated.
                if (ExecutionService != null && ScriptableObject.ScriptLogger.Receiver != null)
                {
                    ScriptableObject.ScriptLogger.Receiver.ExecutionOutput = "";
                }
                else
                {
                    ScriptableObject.SetLogger((ISupportScriptOutput?)ExecutionService);
                    ScriptableObject.ScriptLogger.Receiver!.ExecutionOutput = "";
                    ScriptableObject.TerminateLogger();
                }
                // Output is not stored here, so the binding must be told to read it again.
                RaisePropertyChanged(nameof(Output));
                _clearOutput?.RaiseCanExecuteChanged();
            });
            return _clearOutput;
        }
    }

    private void UpdateLastCompletedCommand(ExecutionState serviceState)
    {
        // Initializing and Started show the running text. Stopped shows completion in both the
        // status and the title. Cancelled and Idle fall back to the plain Output title.
        switch (serviceState)
        {
            case ExecutionState.Idle:
                LastCompletedCommand = "";
                PaneHeaderTitle = Strings.Output;
                break;
            case ExecutionState.Cancelled:
                LastCompletedCommand = PropertyStrings.Execution_cancelled_;
                PaneHeaderTitle = Strings.Output;
                break;
            case ExecutionState.Stopped:
                LastCompletedCommand = PropertyStrings.Execution_completed_;
                PaneHeaderTitle = PropertyStrings.Execution_completed_;
                break;
            case ExecutionState.Initializing:
            case ExecutionState.Started:
                LastCompletedCommand = PropertyStrings.Executing_script__;
                PaneHeaderTitle = PropertyStrings.Running;
                break;
        }
        // Force the command to re-evaluate if we can cancel execution, since service is set.
        _clearOutput?.RaiseCanExecuteChanged();
        _cancelExecution?.RaiseCanExecuteChanged();
        RaisePropertyChanged(nameof(Output));
    }

    /// <summary>
    /// Gets or sets a string informed the user of what the last command executed.
    /// </summary>
    public string? LastCompletedCommand
    {
        get => _lastCompletedCommand;
        set
        {
            if (value == _lastCompletedCommand) return;
            _lastCompletedCommand = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Gets the output from the current script running.
    /// </summary>
    public string? Output
    {
        // Reads the live text of the static script logger's receiver, and is null when no receiver
        // is attached.
        get => ScriptableObject.ScriptLogger.Receiver?.ExecutionOutput;
    }

    /// <summary>
    /// Gets the pane header title.
    /// </summary>
    public string? PaneHeaderTitle
    {
        get => _title;
        set
        {
            if (_title == value) return;
            _title = value;
            RaisePropertyChanged();
        }
    }

}
