/*
 * Merges several DynamicColorizerViewModel instances of a multi-selection into one set of bindable
 * properties. For each property it gathers the matching property of every view model, in list
 * order, into a multi wrapper. This covers the style selector, the limit and warning view models
 * and the tolerance displays, and the multi-panel accessor is passed on to all but the style
 * selector. Each wrapper is built once in the constructor and marked [Refreshable].
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Factory.DoubleDisplayProp;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class DynamicColorizerViewModel_Multi : RefreshableVmBase, IDynamicColorizerViewModel_Base
{
    public DynamicColorizerViewModel_Multi(List<IDynamicColorizerViewModel> vms, Func<IMultiPanel> getMultiPanel)
    {
        // The style selector is combined from each view model's selector settings and gets a
        // supplier for DisplayProperty.MultipleWatermark.
        var styleSelector = new MultiSelectorSettings_ForNonNullableSelectorSettings<ColorizerStyleType>(
            vms.Select(vm => vm.ColorizerSettingsSelectorSettings).ToList(),
            () => DisplayProperty.MultipleWatermark);

        // Unlike the single view model, this selector is exposed as ISelectableValue<string>
        // rather than a typed ColorizerStyleType selector.
        StyleSelector = SelectableValueBuilder.Create(styleSelector);

        HighLimitSettingsViewModel = new LimitStopValueSettingsViewModel_Multi(
            vms.Select(vm => vm.HighLimitSettingsViewModel).ToList(),
            getMultiPanel);

        LowLimitSettingsViewModel = new LimitStopValueSettingsViewModel_Multi(
            vms.Select(vm => vm.LowLimitSettingsViewModel).ToList(),
            getMultiPanel);

        HighWarningSettingsViewModel = new WarningStopValueSettingsViewModel_Multi(
            vms.Select(vm => vm.HighWarningSettingsViewModel).ToList(),
            getMultiPanel);

        LowWarningSettingsViewModel = new WarningStopValueSettingsViewModel_Multi(
            vms.Select(vm => vm.LowWarningSettingsViewModel).ToList(),
            getMultiPanel);
        // The tolerance displays are merged through MultiDoubleDisplayPropertyBuilder, whereas the
        // limit and warning view models have dedicated multi classes.
        HighToleranceDisplayValue = MultiDoubleDisplayPropertyBuilder.CreateMulti(vms.Select(s => s.HighToleranceDisplayValue).ToList(), getMultiPanel);
        LowToleranceDisplayValue = MultiDoubleDisplayPropertyBuilder.CreateMulti(vms.Select(s => s.LowToleranceDisplayValue).ToList(), getMultiPanel);

    }

    [Refreshable]   
    public ISelectableValue<string> StyleSelector { get; }

    [Refreshable]
    public ILimitStopValueSettingsViewModel_Base HighLimitSettingsViewModel { get; }

    [Refreshable]
    public ILimitStopValueSettingsViewModel_Base LowLimitSettingsViewModel { get; }

    [Refreshable]
    public IWarningStopValueSettingsViewModel HighWarningSettingsViewModel { get; }

    [Refreshable]
    public IWarningStopValueSettingsViewModel LowWarningSettingsViewModel { get; }

    [Refreshable]
    public IDoubleDisplayValue HighToleranceDisplayValue { get; }

    [Refreshable]
    public IDoubleDisplayValue LowToleranceDisplayValue { get; }

    private IColorBarInstructionSet _colorBarInstructionSet;

    [Refreshable]
    public IColorBarInstructionSet ColorBarInstructionSet
    {
        get => _colorBarInstructionSet;
        private set
        {
            // The equality check keeps an equal reassignment from raising PropertyChanged.
            if (Equals(value, _colorBarInstructionSet)) return;
            _colorBarInstructionSet = value;
            RaisePropertyChanged(nameof(ColorBarInstructionSet));
        }
    }

}
