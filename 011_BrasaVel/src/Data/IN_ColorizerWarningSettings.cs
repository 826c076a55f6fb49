/*
 * Scripting wrapper for the upper and lower warning offsets of a stop-value settings object.
 * Getters divide the stored offset by ConvertToBuildingLength(1.0). Setters convert the script
 * value with ConvertToBuildingLength and run the matching WarningOffsetCommand through RunSync
 * with the shared scripting support.
 */
using BrasaVel.Data.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using GARSALIA.Core;

namespace BrasaVel.Data
{
    public class IN_ColorizerWarningSettings : IN_Data
    {
        private readonly ModifyLimitStopSettings_ScriptingSupport _scriptingSupport;
        private WarningStopValueSettings Settings { get; }

        public IN_ColorizerWarningSettings(WarningStopValueSettings settings, ModifyLimitStopSettings_ScriptingSupport scriptingSupport)
        {
            _scriptingSupport = scriptingSupport;
            Settings = settings;
        }

        [Parameter("Upper Warning Offset")]
        public double UpperWarningOffset
        {
            // If one script unit converts to 25.4, a stored offset of 50.8 reads as 2.
            get => Settings.UpperOffset / ConvertToBuildingLength(1.0);
            set => SetUpperWarningOffset(value);
        }

        [ScriptableMethod("Set Percent of Tolerance")]
        private void SetUpperWarningOffset(double newValue)
        {
            var valueToUse = ConvertToBuildingLength(newValue);
            // ModifyUpper and ModifyLower build separate commands, so each offset changes without
            // touching the other.
            var cmd = WarningOffsetCommand.ModifyUpper(CurrentFacade, Settings, valueToUse, _scriptingSupport);
            RunSync(cmd);
        }

        [Parameter("Lower Warning Offset")]
        public double LowerWarningOffset
        {
            get => Settings.LowerOffset / ConvertToBuildingLength(1.0);
            set => SetLowerWarningOffset(value);
        }

        [ScriptableMethod("Set User Specified Value")]
        private void SetLowerWarningOffset(double newValue)
        {
            var valueToUse = ConvertToBuildingLength(newValue);
            var cmd = WarningOffsetCommand.ModifyLower(CurrentFacade, Settings, valueToUse, _scriptingSupport);
            RunSync(cmd);
        }
    }
}
