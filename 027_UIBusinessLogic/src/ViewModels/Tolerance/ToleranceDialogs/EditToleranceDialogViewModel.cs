/*
 * Hosts a tolerance editor in a dialog and decides on close whether its edits are committed. Load
 * opens an operation grouper over the active facade. Accept commits through the supplied accept
 * action when the change tracker reports a difference, and otherwise discards the grouped changes.
 * Cancel always discards them, and both close the window. The Accept command is enabled only while
 * the editor's display values are valid, and a listener on the editor's factory re-queries that
 * whenever the tolerance changes.
 */
using System;
using System.Windows.Input;

using Prism.Commands;

using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToleranceDialogs;

public class EditToleranceDialogViewModel : ViewBoss
{
    private readonly AcceptAction _acceptActionAction;
    private readonly IDisposable _listenForToleranceChanges;

    private readonly AsyncDelegateCommand _accept;

    private OperationGrouper _operationGrouper;

    private readonly IObjectChangedTracker _toleranceChangedTracker;
    [Refreshable]
    public IEditToleranceViewModel ToleranceViewModel { get; }

    public AsyncDelegateCommand Accept => _accept;

    public ICommand Cancel => new DelegateCommand(() =>
    {
        OnUserCanceled();
        ForceClose();
    });

    public override string Title => PropertyStrings.Edit_Tolerance;

    public override string MatchingViewOverride => "EditToleranceDialogView";

    public EditToleranceDialogViewModel(IEditToleranceViewModel editToleranceVm, AcceptAction acceptAction)
        : base(new WindowParameters())
    {
        _acceptActionAction = acceptAction;
        ToleranceViewModel = editToleranceVm;
        _accept = CreateAcceptAsyncDelegateCommand();
        _toleranceChangedTracker = ToleranceViewModel.Factory.GetToleranceChangedTracker();
        // Without this notification the Accept button would keep the enabled state computed before
        // the latest edit.
        _listenForToleranceChanges = ToleranceViewModel.Factory.CreateListenerForToleranceChanges(
            () => _accept.RaiseCanExecuteChangedOnUi());
    }

    private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand()
    {
        return new AsyncDelegateCommand((_) => ClickHandler(), (_) => DisplayPropertiesAreValid);
    }

    private async System.Threading.Tasks.Task ClickHandler()
    {
        if (await HasToleranceChanged())
        {
            await _operationGrouper.Accept(_acceptActionAction);
        }
        else
        {
            await _operationGrouper.CancelChanges();
        }

        ForceClose();
    }

    private async System.Threading.Tasks.Task<bool> HasToleranceChanged()
    {
        // Pending UI edits are awaited first so the tracker compares against the values the user
        // has just typed.
        await WaitForUiChanges();

        return _toleranceChangedTracker.HasChanged();
    }

    private bool DisplayPropertiesAreValid => ToleranceViewModel.DisplayPropertiesAreValid();

    public override void Load(IGarsaliaWindow window = null)
    {
        base.Load(window);

        // The grouper is assigned here, not in the constructor, so Load must run before Accept or
        // Cancel is used.
        _operationGrouper = OperationGrouper.CaptureAllCommands(ActiveFacade,
            default);
    }

    public override void OnUserCanceled()
    {
        CancelChangesAsync(_operationGrouper);

        base.OnUserCanceled();
    }

    protected override void OnDispose()
    {
        _listenForToleranceChanges?.Dispose();
        base.OnDispose();
    }
}
