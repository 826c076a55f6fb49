/*
 * Settings for a limit stop, in two layers. The base interface exposes the limit behavior choice
 * and three displayed values: user specified, percent of tolerance and the resulting stop value.
 * The full interface adds a selector for that behavior.
 */
namespace UI.Interfaces.Data;

using System;
using System.ComponentModel;

public interface ILimitStopValueSettingsViewModel : ILimitStopValueSettingsViewModel_Base,
                                                    INotifyPropertyChanged,
                                                    IDisposable,
                                                    IRefreshable
{
    ISelectableValueSettings_withCommand<string> StopLimitValueBehaviorSelectorSettings { get; }
}

public interface ILimitStopValueSettingsViewModel_Base : INotifyPropertyChanged, IDisposable, IRefreshable
{
    ISelectableValue<string> LimitBehavior { get; }
    IDoubleDisplayValue UserSpecifiedValue { get; }
    IDoubleDisplayValue PercentOfTolerance { get; }
    IDoubleDisplayValue StopValue { get; }
}
