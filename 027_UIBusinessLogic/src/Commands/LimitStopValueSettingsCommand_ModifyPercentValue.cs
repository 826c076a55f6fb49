/*
 * Builds a limit-stop settings command that changes only the percent of tolerance, by giving the
 * helper a copy of the settings that carries the new value.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class LimitStopValueSettingsCommand_ModifyPercentValue : LimitStopValueSettingsCommand
    {
        public double NewValue { get; }

        public LimitStopValueSettingsCommand_ModifyPercentValue(IFacade facade, IStopLimitValueSetting settings,
            double newValue, ModifyLimitStopSettings_ScriptingSupport scriptingSupport) 
            : base(facade, CreateHelper(settings, newValue), scriptingSupport)
        {
            NewValue = newValue;
        }


        /// <summary>
        /// The passed settings are not written here; only the copy gets the new percent, and the
        /// helper applies it later.
        /// </summary>
        private static ModifyLimitStopValueSettingsHelper CreateHelper(IStopLimitValueSetting settings, double newValue)
        {
            var newSettings = settings.MakeCopy();
            newSettings.PercentOfTolerance = newValue;
            return new ModifyLimitStopValueSettingsHelper(settings, newSettings);
        }
    }
}
