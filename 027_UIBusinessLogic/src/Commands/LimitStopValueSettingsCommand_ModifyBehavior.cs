/*
 * Builds a limit-stop settings command that changes only the behavior. A copy of the current
 * settings gets the new behavior, and the helper later applies that copy or restores the original.
 */
using UI.Interfaces.Data;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands
{
    public class LimitStopValueSettingsCommand_ModifyBehavior : LimitStopValueSettingsCommand
    {
        public StopLimitValueBehavior NewBehavior { get; }

        public LimitStopValueSettingsCommand_ModifyBehavior(IFacade facade, IStopLimitValueSetting settings,
            StopLimitValueBehavior newBehavior, ModifyLimitStopSettings_ScriptingSupport scriptingSupport) 
            : base(facade, CreateHelper(settings, newBehavior), scriptingSupport)
        {
            NewBehavior = newBehavior;
        }


        /// <summary>
        /// This is static because it runs inside the base-constructor call, before the instance
        /// exists.
        /// </summary>
        private static ModifyLimitStopValueSettingsHelper CreateHelper(IStopLimitValueSetting settings, StopLimitValueBehavior behavior)
        {
            var newSettings = settings.MakeCopy();
            newSettings.Behavior = behavior;
            return new ModifyLimitStopValueSettingsHelper(settings, newSettings);
        }
    }
}
