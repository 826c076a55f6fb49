/*
 * Script command that resets the application, GD&T and culture settings to their defaults. It
 * pushes the reset units and GD&T profile into the current facade, redraws every toy view model,
 * and then saves the ApplicationSettings profile.
 */
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;

namespace BrasaVel.Actions
{
    [ExposeToScripting("Set Application Settings back to original defaults. Not applicable for color values.", false)]
    public class IN_SetApplicationSettingDefaults : ScriptingCommand
    {
        protected override async Task RunTask()
        {
            OverwriteSettingsProfile<ApplicationSettings>.Instance.LoadDefaults();
            OverwriteSettingsProfile<GDTSettings>.Instance.RestoreDefaults();
            OverwriteSettingsProfile<CultureSettings>.Instance.LoadDefaults();
            // This runs after LoadDefaults so that the facade picks up the reset unit values.
            CurrentFacade.Settings.SetUnits(OverwriteSettingsProfile<ApplicationSettings>.Instance);
            CurrentFacade.Settings.GDTProfile.RestoreDefaults();
            var allToys = CurrentFacade.ViewModelManager.AllToyViewModelsOfType<IToyViewModel>();
            CurrentFacade.GraphicsPaneMgr.UpdateGraphicsForObjects(allToys, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            // Only the ApplicationSettings profile is saved in this command.
            OverwriteSettingsProfile<ApplicationSettings>.Save();
        }
    }
}
