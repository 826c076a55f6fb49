/*
 * Builds the editable stop settings for one DynamicColorizer: high and low limit and warning view
 * models, read-only high and low tolerance values, and a color style selector. Every editor shares
 * the facade, the colorizer and the scripting support object passed in. A subscription to project
 * unit changes calls ProcessorRefresh, so the shown lengths follow the current unit setting. That
 * subscription and the child view models are released in OnDispose.
 */
using System;
using System.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Factory.DoubleDisplay;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Bindables;

public class DynamicColorizerViewModel : RefreshableVmBase, IDynamicColorizerViewModel
{
    IFacade _facade;
    private readonly DynamicColorizer _dynamicColorizer;
    private readonly ModifyLimitStopSettings_ScriptingSupport _scriptSupport;
    
    public ISelectableValueSettings_withCommand<ColorizerStyleType> ColorizerSettingsSelectorSettings { get; }

    public DynamicColorizer DynamicColorizer => _dynamicColorizer;

    public DynamicColorizerViewModel(IFacade facade, DynamicColorizer dynamicColorizer, ModifyLimitStopSettings_ScriptingSupport scriptSupport)
    {
        _facade = facade;
        _dynamicColorizer = dynamicColorizer;
        _scriptSupport = scriptSupport;

         // This length display factory selects the property panel view model from the facade, and
         // only the two warning view models use it.
         var lengthDisplayProp = new LengthDisplayFactory(facade, f => f.PropertyPanelViewModel);

        // Limits are created through static factories that take the colorizer and the scripting
        // support, so limit edits go through the same path as scripting.
        HighLimitSettingsViewModel =
            LimitStopValueSettingsViewModel.CreateHighLimitSettings(_facade, dynamicColorizer, scriptSupport);
        LowLimitSettingsViewModel =
            LimitStopValueSettingsViewModel.CreateLowLimitSettings(_facade, dynamicColorizer, scriptSupport);
        HighWarningSettingsViewModel = WarningStopValueSettingsViewModel.CreateUpperWarning(_facade, lengthDisplayProp, _facade.Settings, dynamicColorizer, scriptSupport);
        LowWarningSettingsViewModel = WarningStopValueSettingsViewModel.CreateLowerWarning(_facade, lengthDisplayProp, _facade.Settings, dynamicColorizer, scriptSupport);

        // Both stop and label are lambdas, read each time the value is shown, so a stop later
        // replaced in dynamicColorizer.Stops is picked up without rebuilding.
        HighToleranceDisplayValue = CreateDisplayValueFromStop(facade, () => dynamicColorizer.Stops.HighTolerance, () => PropertyStrings.High_Tolerance);
        LowToleranceDisplayValue = CreateDisplayValueFromStop(facade, () => dynamicColorizer.Stops.LowTolerance, () => PropertyStrings.Low_Tolerance);

        // The subscription is stored so OnDispose can end it; until then, every property change on
        // ProjectUnits calls ProcessorRefresh on this instance.
        _observeUnitsChanged = _facade.Settings.ProjectUnits.ObservePropertyChanged()
                                               .Subscribe(_ => { ProcessorRefresh(); });

        // getCurrentSelected reads the style from the colorizer's current settings on each call.
        // Choosing a style does not set it directly but builds a
        // SetStopColorSettingsCommand_ExposeToScripting for the new type.
        ColorizerSettingsSelectorSettings = new ColorizerSettingsSelectorSettings(
            getCurrentSelected: () => dynamicColorizer.Settings.StopColorSettings.GetColorizerStyleType(),
            getCommand: newStyleType => new SetStopColorSettingsCommand_ExposeToScripting(_facade, _dynamicColorizer, _scriptSupport, newStyleType)
        );
        // This must run after ColorizerSettingsSelectorSettings is assigned, since it reads that
        // property.
        StyleSelector = SelectableValueBuilder.Create(this.ColorizerSettingsSelectorSettings);
    }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public SelectableValue<ColorizerStyleType> StyleSelector { get; }

    /// <summary>
    /// The explicit implementations return the same limit view models through the base interface
    /// types.
    /// </summary>
    ILimitStopValueSettingsViewModel_Base IDynamicColorizerViewModel_Base.HighLimitSettingsViewModel => HighLimitSettingsViewModel;
    ILimitStopValueSettingsViewModel_Base IDynamicColorizerViewModel_Base.LowLimitSettingsViewModel => LowLimitSettingsViewModel;

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public ILimitStopValueSettingsViewModel HighLimitSettingsViewModel { get;  }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public ILimitStopValueSettingsViewModel LowLimitSettingsViewModel { get; }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public IWarningStopValueSettingsViewModel HighWarningSettingsViewModel { get; }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public IWarningStopValueSettingsViewModel LowWarningSettingsViewModel { get; }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public IDoubleDisplayValue HighToleranceDisplayValue { get; }

    [Property(Group.None, canSetMultiple: true, order: 1000, compositeGroup: CompositeGroup.Colorizer)]
    public IDoubleDisplayValue LowToleranceDisplayValue { get; }
    
    private readonly IDisposable _observeUnitsChanged;

    /// <summary>
    /// The value is the stop's Value, or null when the stop is null, and the same null test drives
    /// visibility. For example, if Stops.HighTolerance is null, DataSource returns null and
    /// VisibilityCheck returns false, so the field is hidden.
    /// </summary>
    private static LengthValue CreateDisplayValueFromStop(IFacade facade, Func<WorkingColorStop> getStop, Func<string> label)
    {
        return new LengthValue(
            facade: () => facade,
            label: label,
            DisplayPropertyTooltip.None
           ){
            DataSource = () => getStop()?.Value,
            VisibilityCheck = () => getStop() != null
        };
    }

    /// <summary>
    /// Each child is disposed only if it implements IDisposable. The unit subscription is
    /// null-checked, and base disposal runs last.
    /// </summary>
    protected override void OnDispose()
    {
        (HighLimitSettingsViewModel as IDisposable)?.Dispose();
        (LowLimitSettingsViewModel as IDisposable)?.Dispose();
        (HighWarningSettingsViewModel as IDisposable)?.Dispose();
        (LowWarningSettingsViewModel as IDisposable)?.Dispose();
        _observeUnitsChanged?.Dispose();
        base.OnDispose();
    }
}
