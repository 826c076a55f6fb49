/*
 * Builds a limit-stop settings command that changes the user-specified value. Here the copy is
 * made in CreateHelper, but the new value is written in the constructor body, and the copy reaches
 * the constructor through a static field.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class LimitStopValueSettingsCommand_ModifyUserSpecifiedValue : LimitStopValueSettingsCommand
    {
        public double NewValue { get; }
        private static IStopLimitValueSetting _newSettingsForHelper;
        public IStopLimitValueSetting SettingsToModify { get; private set; }

        public LimitStopValueSettingsCommand_ModifyUserSpecifiedValue(IFacade facade, IStopLimitValueSetting settings,
            double newValue, ModifyLimitStopSettings_ScriptingSupport scriptingSupport) 
            : base(facade, CreateHelper(settings, newValue), scriptingSupport)
        {
            NewValue = newValue;
            // CreateHelper filled the static field during the base call just before, so this is
            // the same copy the helper holds as its new settings. Setting the value on it below is
            // therefore what Do applies.
            SettingsToModify = _newSettingsForHelper;
            SettingsToModify.UserSpecifiedValue = newValue;
        }


        private static ModifyLimitStopValueSettingsHelper CreateHelper(IStopLimitValueSetting settings,
            double newValue)
        {
            _newSettingsForHelper = settings.MakeCopy();
            return new ModifyLimitStopValueSettingsHelper(settings, _newSettingsForHelper);
        }
    }
}
