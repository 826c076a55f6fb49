/*
 * Backs the dialog for editing a colorizer's stop colors. The constructor wires three things: a
 * stop-creation-method selector, a nested dynamic-colorization view model, and a subscription that
 * asks the facade for a refresh on every working-colorizer change. ProcessorRefresh rebuilds the
 * edit instruction set only when it differs, then re-announces whether dynamic controls show. Load
 * must run before Accept can do anything, because it creates the operation grouper and then
 * switches the active settings to custom.
 */
using System;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class ModifyColorizerDialogViewModel : ViewBoss
{
    private readonly AsyncDelegateCommand _accept;

    /// <summary>
    /// Assigned only in Load, so Accept and OnUserCanceled rely on Load having run first.
    /// </summary>
    private OperationGrouper _operationGrouper;
    private readonly SetStopColorSettingsCommand _setActiveColorizerSettingsToCustom;
    private readonly IDisposable _observeColorizerChanged;

    public ModifyColorizerDialogViewModel(IFacade facade, IWorkingColorizerViewModel wcVm, WorkingColorizer wc)
    : base(new WindowParameters { CanMaximize= true}, facade: facade)
    {
        WorkingColorizerVm = wcVm;
        // Built here but run only in Load, after the grouper exists, so the switch runs inside the
        // grouper's capture.
        _setActiveColorizerSettingsToCustom = SetStopColorSettingsCommand.SetActiveToCustomColorizerSettings(facade, wc.DynamicColorizer);
        _accept = CreateAcceptAsyncDelegateCommand();
        _observeColorizerChanged = wcVm.ObservePropertyChanged().Subscribe(_ => OnColorizerChanged());
        var cmSettings = new StopCreationMethodSelectorSettings(facade, wc.Settings, ()=> wc.Settings.CreationMethod);
        
        StopCreationModeSelector = SelectableValueBuilder.Create(cmSettings);
        // Its constructor throws InvalidOperationException unless the view model holds a single
        // colorizer whose DynamicColorizer is a DynamicColorizer, so this dialog cannot be built
        // in any other case.
        ModifyDynamicColorizationViewModel = new ModifyDynamicColorizationViewModel(facade, wcVm);
        
        UpdateEditInstructionSet();
    }

    private void OnColorizerChanged()
    {
        Facade.RequestRefresh(this);
    }

    public IEditColorizerDialogInstructionSet? EditDialogColorizerInstructionSet { get; private set; }

    private void UpdateEditInstructionSet()
    {
        var currentInstructionSet = WorkingColorizerVm.ColorBarInstructionSet;

        // The set is replaced only when Equals reports a difference, so a refresh with no change
        // keeps the same object and raises no notification.
        if (EditDialogColorizerInstructionSet is null 
            ||
            !EditDialogColorizerInstructionSet.Equals(currentInstructionSet))
        {
            EditDialogColorizerInstructionSet = CreateEditDialogInstructionSet(currentInstructionSet);
            RaisePropertyChanged(nameof(EditDialogColorizerInstructionSet));
        }
    }

    private IEditColorizerDialogInstructionSet CreateEditDialogInstructionSet(IColorBarInstructionSet currentInstructionSet)
    {
        // Fixed-stop instruction sets get their own edit wrapper and every other kind uses the
        // general one; both get the 200 and 30 minimum heights.
        return currentInstructionSet is ColorBarInstructionSetWithFixedStops fixedInstructionSet
            ? new EditFixedColorizerDialogInstructionSet(fixedInstructionSet, DesiredMinimumControlHeight, DesiredMinimumInstructionRowHeight)
            : new EditColorizerDialogInstructionSet(currentInstructionSet, DesiredMinimumControlHeight, DesiredMinimumInstructionRowHeight);
    }
    
    /// <summary>
    /// True when several colorizers are represented, in which case the out value is never read, or
    /// when the single colorizer's creation method is Dynamic.
    /// </summary>
    public bool ShowingDynamicColorizerControls => !WorkingColorizerVm.NotRepresentingMultipleColorizers(out var wc) || wc.Settings.CreationMethod == StopCreationMethod.Dynamic;

    [Refreshable]
    public SelectableValue<string> StopCreationModeSelector { get; }

    [Refreshable]
    public ModifyDynamicColorizationViewModel ModifyDynamicColorizationViewModel { get; }

    public IWorkingColorizerViewModel WorkingColorizerVm { get; }

    #region Constants
    
    private const double DesiredMinimumControlHeight = 200;
    private const double DesiredMinimumInstructionRowHeight = 30;

    #endregion
    
    
    public override void ProcessorRefresh()
    {
        UpdateEditInstructionSet();
        RaisePropertyChanged(nameof(ShowingDynamicColorizerControls));
        base.ProcessorRefresh();
    }

    #region Interface Implementation
    
    public AsyncDelegateCommand Accept => _accept;

    public ICommand Cancel => new DelegateCommand(() =>
    {
        OnUserCanceled();
        ForceClose();
    });

    public override void OnUserCanceled()
    {
        CancelChangesAsync(_operationGrouper);

        base.OnUserCanceled();
    }
    
    private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand() => new 
        (
            async _ =>
            {
                // With recorded commands they are committed under one localized operation name;
                // with none the grouper is cancelled; the window closes either way.
                if (_operationGrouper.CommandsExecuted)
                    await _operationGrouper.Accept(AcceptAction.WrapCommands(CommandStrings.Modify_Custom_Colorization_Style));
                else
                    await _operationGrouper.CancelChanges();

                ForceClose();
            },
            _ => ChangesMade()
        );
    
    #endregion
    
    #region Command Support
    /// <summary>
    /// False while the grouper is null, which is before Load, and while no command has been
    /// recorded, so Accept stays disabled then.
    /// </summary>
    private bool ChangesMade() => _operationGrouper?.CommandsExecuted ?? false;

    #endregion

    #region View Implementation

    public override void Load(UI.Interfaces.UI.IGarsaliaWindow? window = null)
    {
        base.Load(window);
        
        // The callback re-queries Accept's CanExecute on the UI thread, which reads
        // CommandsExecuted.
        _operationGrouper = OperationGrouper.CaptureAllCommands(
            ActiveFacade, 
            () => _accept.RaiseCanExecuteChangedOnUi());

        _setActiveColorizerSettingsToCustom.Run();
    }

    protected override void OnDispose()
    {
        _observeColorizerChanged.Dispose();
        ModifyDynamicColorizationViewModel.Dispose();
        base.OnDispose();
    }

    public override string Title => PropertyStrings.Edit_Stop_Colors;

    #endregion
   
}
