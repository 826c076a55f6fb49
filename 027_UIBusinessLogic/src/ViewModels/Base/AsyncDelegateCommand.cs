/*
 * Wraps an async delegate as a command whose CanExecute turns false while a run is in progress, so
 * the same command cannot be started twice from the UI. Execute is the fire-and-forget entry
 * point, while ExecuteAsync lets callers await completion and see exceptions. A running flag is
 * shared by CanExecute and ExecuteAsync, and each change to it is followed by a CanExecuteChanged
 * notification.
 */
using System;
using System.Threading.Tasks;
using GARSALIA.Logging;
using UI.Interfaces.Commands.Base;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Base;

public class AsyncDelegateCommand<TArgType> : IAsyncCommand<TArgType>
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AsyncDelegateCommand");
    /// <summary>
    /// Set only by ExecuteAsync; while true, CanExecute returns false whether or not a predicate
    /// was supplied.
    /// </summary>
    private bool _running;
    public AsyncDelegateCommand(Func<TArgType, Task> asyncExecute, Predicate<TArgType> canExecute = null)
    {
        _asyncExecute = asyncExecute;
        _canExecute = canExecute;
    }

    protected Func<TArgType, Task> _asyncExecute { get; }
    protected Predicate<TArgType> _canExecute;
    public event EventHandler CanExecuteChanged;
    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
    public bool CanExecute(object parameter)
    {
        // With no predicate, only the running flag decides; otherwise the predicate is evaluated
        // only when not running.
        return _canExecute == null ? !_running : !_running && _canExecute((TArgType)parameter);
    }

    /// <summary>
    /// The async void entry point catches and logs every exception, so failures from the delegate
    /// never reach the caller.
    /// </summary>
    public async void Execute(object parameter)
    {
        try
        {
            await ExecuteAsync((TArgType) parameter);
        }
        catch (Exception ex)
        {
            logger.Error($"Command failed: {ex.Message}", ex);
        }
    }

    public void Execute() => Execute(null);

    public Task ExecuteAsync() => ExecuteAsync(default);

    /// <summary>
    /// The flag is set before the delegate starts and cleared in finally, so a throwing delegate
    /// still re-enables the command and the exception passes on to the awaiting caller.
    /// </summary>
    public async Task ExecuteAsync(TArgType parameter)
    {
        try
        {
            _running = true;
            this.RaiseCanExecuteChangedOnUi();
            await AsyncRunner(parameter);
        }
        finally
        {
            _running = false;
            this.RaiseCanExecuteChangedOnUi();
        }
    }

    /// <summary>
    /// Virtual hook between the running-flag bookkeeping and the delegate; a subclass can wrap the
    /// call without reimplementing the flag handling.
    /// </summary>
    protected virtual async Task AsyncRunner(object parameter)
    {
        await _asyncExecute((TArgType) parameter);
    }
}
/// <summary>
/// Non-generic variant for commands whose parameter is a plain object.
/// </summary>
public class AsyncDelegateCommand(Func<object, Task> asyncExecute, Predicate<object> canExecute = null) : AsyncDelegateCommand<object>(asyncExecute, canExecute), IAsyncCommand;
