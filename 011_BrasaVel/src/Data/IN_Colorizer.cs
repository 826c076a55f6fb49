/*
 * Exposes a working colorizer view model to scripting. The constructor takes the dynamic settings
 * and the profile list from the view model once. It wraps the dynamic stop value settings in an
 * IN_ColorizerValueSettings that shares one scripting support object from the view model. Style
 * and the profile names are read from these stored references. ApplySettingsProfile finds a
 * profile by name and runs the view model's apply command, and ToString reads the tolerances from
 * the dynamic colorizer at call time.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.Settings;
using GARSALIA.Core;
using System.Collections.Generic;
using System.Linq;

namespace BrasaVel.Data
{
    public class IN_Colorizer : IN_Data
    {
        private readonly DynamicColorizerSettings _dynamicColorizerSettings;
        private readonly FixedColorizerSettings _fixedColorizerSettings;
        private readonly WorkingColorizerSettingsViewModel _cVm;
        private readonly List<INamedSettingsProfile> _availableSettingsProfiles;


        public IN_Colorizer(WorkingColorizerSettingsViewModel cVm)
        {
            _cVm = cVm;

            _dynamicColorizerSettings = cVm.WorkingColorizer.Settings.DynamicColorizerSettings;
            _fixedColorizerSettings = cVm.WorkingColorizer.Settings.FixedColorizerSettings;

            _availableSettingsProfiles = cVm.ConfigureProfilesVm.AvailableProfiles;

            // CreateSupportScripting runs once here, and its result is shared by the high-limit,
            // low-limit and warning wrappers built beneath.
            StopValueSettings = new IN_ColorizerValueSettings(_dynamicColorizerSettings.StopValueSettings, cVm.CreateSupportScripting());
        }

        [OutputAttribute("Stop Value Settings")]
        public IN_ColorizerValueSettings StopValueSettings { get; }

        [OutputAttribute("Stop Style")]
        public string Style
        {
            get
            {
                var styleType = _dynamicColorizerSettings.StopColorSettings.GetColorizerStyleType();
                // Enum.GetName gives the member name, or null if the style value is not a defined
                // ColorizerStyleType.
                return System.Enum.GetName(typeof(ColorizerStyleType), styleType);
            }
        }


        [OutputAttribute("List of Settings Profiles for Colorizer")]
        public List<string> AvailableSettingsProfiles => _availableSettingsProfiles.Select(sp => sp.Name).ToList();

        [ScriptableMethod("Apply settings profile to Colorizer")]
        public void ApplySettingsProfile(string profileName)
        {
            // The name match is exact and case-sensitive; with duplicate names the first profile
            // wins.
            var settingsProfileToApply = _availableSettingsProfiles.FirstOrDefault(sp => sp.Name == profileName);
            if (settingsProfileToApply == null)
                throw new ScriptCommandException("Selected profile setting " + profileName + " does not exist or is not valid for colorizer", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            _cVm.ConfigureProfilesVm.ApplyProfileToManagedObjects.Execute(settingsProfileToApply.Profile);
        }

        public override string ToString()
        {
            // The tolerances are read at call time, so the text reflects the colorizer's current
            // state.
            var highTolerance = _cVm.WorkingColorizer.DynamicColorizer.Tolerance.Upper;
            var lowTolerance = _cVm.WorkingColorizer.DynamicColorizer.Tolerance.Lower;

            return $"Style: {Style} Tolerances: High: {highTolerance} Low: {lowTolerance} ";
        }
    }
}
