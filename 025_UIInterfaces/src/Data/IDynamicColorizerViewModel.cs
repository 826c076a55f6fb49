/*
 * View model for a dynamic colorizer's limits and tolerances. The base interface exposes high and
 * low limit stops, high and low warning stops, and high and low tolerance display values. The full
 * interface adds a style selector and the colorizer itself.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using System;
using System.ComponentModel;

public interface IDynamicColorizerViewModel : IDynamicColorizerViewModel_Base,
                                              INotifyPropertyChanged,
                                              IDisposable,
                                              IRefreshable
{
    ISelectableValueSettings_withCommand<ColorizerStyleType> ColorizerSettingsSelectorSettings { get; }
    /// <summary>
    /// Hides the base limit members with the full limit stop view model type, which adds a behavior
    /// selector.
    /// </summary>
    ILimitStopValueSettingsViewModel HighLimitSettingsViewModel { get; }
    ILimitStopValueSettingsViewModel LowLimitSettingsViewModel { get; }
    DynamicColorizer DynamicColorizer { get; }
}

public interface IDynamicColorizerViewModel_Base : INotifyPropertyChanged, IDisposable, IRefreshable
{
    ILimitStopValueSettingsViewModel_Base HighLimitSettingsViewModel { get; }
    ILimitStopValueSettingsViewModel_Base LowLimitSettingsViewModel { get; }
    IWarningStopValueSettingsViewModel HighWarningSettingsViewModel { get; }
    IWarningStopValueSettingsViewModel LowWarningSettingsViewModel { get; }
    IDoubleDisplayValue HighToleranceDisplayValue { get; }
    IDoubleDisplayValue LowToleranceDisplayValue { get; }
}
