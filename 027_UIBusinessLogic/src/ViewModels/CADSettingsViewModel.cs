/*
 * Exposes the CAD import unit preference as a selectable value that reads its current value from
 * the shared CAD settings profile instance and writes user changes straight back to it. The option
 * list holds every CADModelUnits value except Unknown that has a non-empty localization key, and
 * each option is shown as its translated key.
 */
using System;
using System.Linq;
using GARSALIA.CAD;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.ViewModels;

/// <summary>
/// Settings for how CAD data is imported.
/// </summary>
public class CADSettingsViewModel : ViewModelBase
{
    /// <summary>
    /// Built on the first read of PreferredImportUnits and reused after that, so the user-change
    /// handler and the UI share one instance.
    /// </summary>
    private SelectableValue<CADModelUnits> _preferredImportUnits;

    public CADSettingsViewModel() : base(true, true, true, true, null)
    {
    }

    /// <inheritdoc cref="CADSettings"/>
    public CADSettings CADSettings => OverwriteSettingsProfile<CADSettings>.Instance;

    /// <summary>
    /// The preferred default CAD model units when importing a model that has an 'unknown' unit type
    /// </summary>
    public SelectableValue<CADModelUnits> PreferredImportUnits
    {
        get
        {
            // The option lambda drops Unknown and any unit with no localization key, so a unit
            // without a key never appears as a choice.
            return _preferredImportUnits ??= new SelectableValue<CADModelUnits>(
                false,
                () => Enum.GetValues(typeof(CADModelUnits)).OfType<CADModelUnits>()
                    .Where(u => u != CADModelUnits.Unknown && !string.IsNullOrEmpty(u.GetLocalizationKey())),
                () => CADSettings.PreferredImportCADModelUnits,
                () => PropertyStrings.ImportUnitlessCadIn,
                DisplayPropertyTooltip.None)
            {
                OnUserChanged = () =>
                {
                    // Reads the field rather than the property; by the time a user change fires,
                    // the initializer has finished and the field is assigned.
                    CADSettings.PreferredImportCADModelUnits = _preferredImportUnits.CurrentSelection;
                    return null;
                },
                NamerFunc = type => type.GetLocalizationKey().Translate()
            };
        }
    }
}
