/*
 * Backs the dialog that edits a dynamic colorizer's percent stops, meaning how many stops there
 * are and which color style they use. Both controls read from a PercentStopColorCharacteristics
 * built from the colorizer's stop color settings. Each edit issues a ModifyPercentStopsCommand
 * that carries the edited value together with the other current value. Any property change on
 * those characteristics triggers ProcessorRefresh. Load creates the operation grouper and then
 * reapplies the current values once, and Accept commits the recorded commands as one named
 * operation or cancels when there are none.
 */
using System;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class ModifyPercentStopsDialogViewModel : ViewBoss
{
    private readonly DynamicColorizer _dynamicColorizer;
    private readonly PercentStopColorCharacteristics _percentStopColorCharacteristics;
    private readonly IDisposable _definingCharacteristicsChanged;

    /// <summary>
    /// Null until Load; ChangesMade treats null as no changes, which keeps Accept disabled before
    /// then.
    /// </summary>
    private OperationGrouper _operationGrouper;
    private readonly AsyncDelegateCommand _accept;
    
    public ModifyPercentStopsDialogViewModel(IFacade facade, DynamicColorizer dynamicColorizer)
        : base(new WindowParameters { CanMaximize = true }, facade: facade)
    {
        _dynamicColorizer = dynamicColorizer;
        _percentStopColorCharacteristics = PercentStopColorCharacteristics.Create(dynamicColorizer.Settings.StopColorSettings);
        PercentStopsColorStyle = CreatePercentStopsStyleSelector();
        NumberOfStops = CreateNumberOfStopsIterator();
        _accept = CreateAcceptAsyncDelegateCommand();
        _definingCharacteristicsChanged = _percentStopColorCharacteristics
            .ObservePropertyChanged()
            .Subscribe(_ => ProcessorRefresh());
    }
    
    [Refreshable]
    public SelectableValue<string> PercentStopsColorStyle { get; }

    [Refreshable]
    public IntIterator NumberOfStops { get; }

    private DisplayProperties.IntValue CreateNumberOfStopsIntValue()
    {
        // The shown value is the stored stop count plus two, and a change sends the shown value
        // minus two back, so the 2 to 32 range maps to stored counts 0 to 30; for example, picking
        // 5 sends 3.
        var value = new DisplayProperties.IntValue(
            facade: () => Facade, 
            label: () =>PropertyStrings.Number_of_Stops)
        {
            DataSource = () => _percentStopColorCharacteristics.NumberOfStops + 2,
            CommandWhenChanged = val => new ModifyPercentStopsCommand(Facade, _dynamicColorizer.Settings.StopColorSettings, _percentStopColorCharacteristics,val - 2, _percentStopColorCharacteristics.PercentStopsColorStyle),
            MaxValue = 32,
            MinValue = 2
        };
        return value;
    }
    private IntIterator CreateNumberOfStopsIterator()
    {
        var value = CreateNumberOfStopsIntValue();
        var iterator = new IntIterator(
            facade: () => Facade,
            property: value,
            _ => { });
        return iterator;
    }
    
    private SelectableValue<string> CreatePercentStopsStyleSelector()
    {
        return SelectableValueBuilder.Create(new PercentStopsColorStyleSelectorSettings(
            () => _percentStopColorCharacteristics.PercentStopsColorStyle,
            newStyle => new ModifyPercentStopsCommand(
                    Facade, 
                    _dynamicColorizer.Settings.StopColorSettings, 
                    _percentStopColorCharacteristics,
                    _percentStopColorCharacteristics.NumberOfStops, 
                    newStyle))); 
    }

    protected override void OnDispose()
    {
        _definingCharacteristicsChanged.Dispose();
        base.OnDispose();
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
        // Cancels the grouped changes before the base handling runs; the grouper comes from Load.
        CancelChangesAsync(_operationGrouper);
        base.OnUserCanceled();
    }
    
    private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand() => new 
        (
            async _ =>
            {
                // Commits recorded commands under the same operation name used by the colorizer
                // dialog and otherwise cancels, then closes the window.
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
    /// False before Load and until the grouper has recorded a command.
    /// </summary>
    private bool ChangesMade() => _operationGrouper?.CommandsExecuted ?? false;

    #endregion

    #region View Implementation

    public override void Load(UI.Interfaces.UI.IGarsaliaWindow? window = null)
    {
        base.Load(window);
        
        _operationGrouper = OperationGrouper.CaptureAllCommands(
            ActiveFacade, 
            () => _accept.RaiseCanExecuteChangedOnUi());
        // Reapplies the current count and style once, after the grouper exists, so this command
        // runs inside the grouper's capture.
        var command = new ModifyPercentStopsCommand(Facade, _dynamicColorizer.Settings.StopColorSettings,
            _percentStopColorCharacteristics, _percentStopColorCharacteristics.NumberOfStops,
            _percentStopColorCharacteristics.PercentStopsColorStyle);
        command.Run();

    }

    public override string Title => PropertyStrings.Boundaries_PercentStopsDialog;

    #endregion
   
}
