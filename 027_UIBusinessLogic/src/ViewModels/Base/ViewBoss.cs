using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Logging;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.ViewModels.Base;

/// <summary>
/// Shows a view model as a dialog, a window or region content, and closes it when its facade is
/// replaced.
/// </summary>
public abstract class ViewBoss : ViewModelBase, IViewBoss, IDriveDialog
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ViewBoss");
    /// <summary>
    /// Guards the shown flag and the show event, so Show runs at most once per instance.
    /// </summary>
    private readonly object _safety = new();
    private readonly WindowParameters _winParams;
    private readonly IDisposable _facadeWillDieToken;
    private bool _shown;
    protected IView _view;
    private string _regionName;
    private ManualResetEventSlim _showRequested;

    private static IGarsaliaDialogService Service { get; } = Injector.GetInstance<IGarsaliaDialogService>();
    private static IGarsaliaRegionManager RegionManager { get; } = Injector.GetInstance<IGarsaliaRegionManager>();

    protected ViewBoss(WindowParameters winParams = null, string regionName = null, bool reactToUnitChangeEvent = true, bool reactToWorkingFrameChangeEvent = true, bool reactToApplicationOptionsChangeEvent = true, bool manageFacade = true, IFacade facade = null,
        bool allowProfileEdit = false, bool enablePlaceholderTitle = false, bool useAssociatedViewModelTitle = false, bool showErrors = false,
        bool makeChildOfInspectWindow = false, bool isNotifyOnly = false, bool forOneInstance = false, bool useInjectionForResolution = false,
        bool keepAlive = false, bool canClose = false) :
        base(reactToUnitChangeEvent, reactToWorkingFrameChangeEvent, reactToApplicationOptionsChangeEvent, manageFacade, facade)
    {
        ForOneInstance = forOneInstance;
        UseInjectionForResolution = useInjectionForResolution;
        KeepAlive = keepAlive;
        CanClose = canClose;
        AllowProfileEdit = allowProfileEdit;
        EnablePlaceholderTitle = enablePlaceholderTitle;
        UseAssociatedViewModelTitle = useAssociatedViewModelTitle;
        ShowErrors = showErrors;
        MakeChildOfInspectWindow = makeChildOfInspectWindow;
        IsNotifyOnly = isNotifyOnly;
        _regionName = regionName;
        this._winParams = winParams;
        // Only windows that ask for it close when the facade dies; region panes and a null
        // WindowParameters never subscribe.
        if (winParams?.ForceCloseOnNewFacade == true)
            _facadeWillDieToken = Notifier.RegisterAppEvent(AppProjectEvent.OnFacadeDieEvent, OnFacadeWillDieEvent);
    }

    /// <summary>Window chrome options the view reads.</summary>
    public bool AllowProfileEdit { get; }
    public bool EnablePlaceholderTitle { get; }
    public bool UseAssociatedViewModelTitle { get; }
    public bool ShowErrors { get; }
    public bool MakeChildOfInspectWindow { get; }
    public bool IsNotifyOnly { get; }
    public bool ForOneInstance { get; }
    public bool UseInjectionForResolution { get; }
    public bool KeepAlive { get; }
    public bool CanClose { get; }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged(); 
        RaisePropertyChanged(nameof(Title));
    }

    /// <summary>
    /// Other facades dying are ignored; only this screen's facade closes it.
    /// </summary>
    private async Task OnFacadeWillDieEvent(object arg)
    {
        if (arg == this.Facade)
            ForceClose();
    }

    protected virtual Action PreviewShow => null;

    public event EventHandler CloseDialog;
    /// <summary>
    /// Errors from Show here surface on the synchronization context, since async void has no task.
    /// </summary>
    public async void ShowAndForget() => await Show();

    public async Task Show()
    {
        lock (_safety)
        {
            if (_shown || _disposed) return;
            _shown = true;
            _showRequested = new ManualResetEventSlim();
        }

        try
        {
            PreviewShow?.Invoke();

            if (_winParams != null)
            {
                if (_winParams.Modal)
                    await Service.ShowDialog(this, _winParams.Parent, _winParams.UseDefaultParent);
                else
                {
                    // Non-modal windows: the task finishes only after the close callback sets this
                    // event.
                    var allDone = new System.Threading.ManualResetEvent(false);
                    Service.Show(this, () =>
                    {
                        allDone.Set();
                        _winParams.OnClose?.Invoke();
                    }, _winParams.Parent, _winParams.UseDefaultParent);

                    // Waits on a pool thread so the calling thread is not blocked until the window
                    // closes.
                    await Task.Run(() => allDone.WaitOne());
                }
            }
            else if(!string.IsNullOrWhiteSpace(_regionName))
            {
                await Dispatcher.BeginInvoke(async () =>
                {
                    _view = GetView();
                    _view.DataContext = this;
                    await RegionManager.EmptyAndAddToRegion(_regionName, () => _view);
                });
            }
        }
        finally
        {
            // Releases ForceClose and OnDispose, which wait on this event while holding the lock,
            // also when showing throws.
            _showRequested.Set();
        }
    }

    private IView GetView() 
    {
        // For example, a type named FooViewModel looks up the view FooView.
        string viewName = GetType().Name.Replace("Model", "");
        try
        {
            // A missing entry returns null, and Show then fails when it sets DataContext on it.
            if (!BusinessLogic.Helpers.ReflectionHelper.ViewTypes.TryGetValue(MatchingViewOverride ?? viewName, out var type))
            {
                logger.Error($"Unable to find Type instance of view '{viewName}' in lookup dictionary.");
                return null;
            }

            return Injector.GetInstance(type) as IView;
        }
        catch
        {
            logger.Error($"Unable to get instance of view '{viewName}'.");
            throw;
        }
    }

    /// <summary>
    /// Load also releases waiters, so a screen loaded some other way does not block close or
    /// dispose.
    /// </summary>
    public override void Load(IGarsaliaWindow window = null)
    {
        _showRequested?.Set();
        base.Load(window);
    }

    /// <summary>
    /// Waits until a started Show has finished before unhooking, so the view it adds gets removed.
    /// </summary>
    protected override void OnDispose()
    {
        lock (_safety)
            _showRequested?.Wait();
        _facadeWillDieToken?.Dispose();
        base.OnDispose();
        (_view as IDisposable)?.Dispose();
        if(!string.IsNullOrWhiteSpace(_regionName) && _view != null)
            RegionManager.RemoveFromRegion(_regionName, _view);
    }

    /// <summary>
    /// Override to specify a particular view rather than going by the name of your ViewModel sans the Model part
    /// </summary>
    public virtual string MatchingViewOverride => null;

    public WindowParameters WinParams => _winParams;
    /// <summary>
    /// Specify in order to manually control the size of your window. Overrides default values from view.
    /// Format is Left, Top, Width, Height (in window coordinates)
    /// </summary>
    protected virtual (double Left, double Top, double Width, double Height)? PaneSize => null;
    public virtual GarsaliaWindowState WindowState { get; set; }

    public virtual bool Closing() => true;

    public virtual void OnUserCanceled() => CancelDialog?.Invoke(this, EventArgs.Empty);
    public event EventHandler CancelDialog;

    public virtual string Title { get; }

    /// <summary>
    /// Blocks until a started Show completes, so CloseDialog is not raised before the window
    /// exists.
    /// </summary>
    public virtual void ForceClose()
    {
        lock (_safety)
            _showRequested?.Wait();
        CloseDialog?.Invoke(this, EventArgs.Empty);
    }

    public virtual bool CanResize => false;
    public virtual bool SizeToContentManual => false;

    /// <summary>
    /// Runs on a pool thread and is not awaited; exceptions are not seen by the caller.
    /// </summary>
    protected void CancelChangesAsync(OperationGrouper operationGrouper)
    {
        Task.Run(() => CancelChanges(operationGrouper));
    }
    private async Task CancelChanges(OperationGrouper operationGrouper)
    {
        await WaitForUiChanges();
        await operationGrouper.CancelChanges();
    }

    /// <summary>
    /// Waits for the dispatcher thread to complete any property changes or other changes
    /// to VMs that were made as a result of an operation that put the view in an indeterminate state,
    /// and waits for the command queue to empty.
    /// </summary>
    /// <remarks>
    /// This should only be called immediately <em>preceding</em> a call to 
    /// <see cref="OperationGrouper.DisarmAutoUndo"/>; otherwise properties that are modified by the user
    /// will be overwritten by the auto-undo operation that will happen when <see cref="OperationGrouper.DisarmAutoUndo"/>
    /// is not followed by disarming.
    /// </remarks>
    protected async Task WaitForUiChanges()
    {
        // Drains the dispatcher first, then the facade command queue, in that order.
        IoC.Current.Container.GetInstance<IDispatcher>().Wait();
        Facade.CommandRunner.WaitForQueueToEmpty();
    }
}
