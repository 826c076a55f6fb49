/*
 * Settings view models for a working colorizer. The base interface exposes the colorizer view
 * model, the dynamic settings, whether the dynamic colorizer is used and a stop-creation mode
 * selector. The full interface adds the colorizer itself, a revision number, profile management, a
 * string selector with commands, the colorized output and color lookups.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology.Interfaces;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data;

public interface IWorkingColorizerSettingsViewModel : IWorkingColorizerSettingsViewModel_Base, IRefreshable, IDisposable, INotifyPropertyChanged, IHaveAccessToToyThatCreatesColorizedOutput
{
    int ColorRevision { get; }

    /// <summary>
    /// Acquire IHaveColorizableData from your IToyViewModel.Toy property.
    /// </summary>    
    [CanBeNull]
    IHaveColorizableData GetColorizableOutput();

    /// <summary>
    /// Narrows the base's DynamicColorizerSettingsVm to the full settings type and hides the base
    /// member of the same name.
    /// </summary>
    IDynamicColorizerSettingsViewModel DynamicColorizerSettingsVm { get; }

    WorkingColorizer WorkingColorizer { get; }

    IManageSettingsProfilesViewModel ConfigureProfilesVm { get; }

    ISelectableValueSettings_withCommand<string> SelectorSettings { get; }

    /// <summary>
    /// Returns one list of colors for the given values, starting at fromIndex, which is 0 when
    /// omitted; the overload below takes no values.
    /// </summary>
    List<Color> GetColors(IReadOnlyList<double> values, int fromIndex = 0);

    IList<Color> GetColors();
}

public interface IWorkingColorizerSettingsViewModel_Base : IRefreshable, IDisposable, INotifyPropertyChanged
{
    IWorkingColorizerViewModel WorkingColorizerVm { get; }
    IDynamicColorizerSettingsViewModel_Base DynamicColorizerSettingsVm { get; }

    bool UsingDynamicColorizer { get; }
    ISelectableValue<string> StopCreationModeSelector { get; }
}
