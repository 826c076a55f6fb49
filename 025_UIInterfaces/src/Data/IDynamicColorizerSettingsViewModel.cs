/*
 * Settings view model around a dynamic colorizer, in two layers. The base interface only reaches
 * the base colorizer view model. The full interface adds the colorizer and a way to reach the toy
 * that makes the colorized output.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Data.Metrology.Interfaces;
using System;
using System.ComponentModel;

public interface IDynamicColorizerSettingsViewModel : IDynamicColorizerSettingsViewModel_Base,
                                                      IRefreshable,
                                                      IDisposable,
                                                      INotifyPropertyChanged,
                                                      IHaveAccessToToyThatCreatesColorizedOutput
{
    DynamicColorizer DynamicColorizer { get; }

    /// <summary>
    /// Redeclares DynamicColorizerVm with the richer type, hiding the base member. Callers that
    /// hold only the base interface get the base type.
    /// </summary>
    IDynamicColorizerViewModel DynamicColorizerVm { get; }
}

public interface IDynamicColorizerSettingsViewModel_Base : IRefreshable, IDisposable, INotifyPropertyChanged
{
    IDynamicColorizerViewModel_Base DynamicColorizerVm { get; }
}
