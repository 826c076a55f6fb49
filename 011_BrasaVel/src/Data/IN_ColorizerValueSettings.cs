/*
 * Groups the high-limit, low-limit and warning-offset wrappers for one StopValueSettings. All
 * three are built once in the constructor and share the same scripting support object.
 */
using BrasaVel.Data.Base;
using UI.BusinessLogic.Commands;
using GARSALIA.Core;

namespace BrasaVel.Data
{
    public class IN_ColorizerValueSettings : IN_Data
    {
        public IN_ColorizerValueSettings(StopValueSettings s, ModifyLimitStopSettings_ScriptingSupport scriptingSupport)
        {
            // Both limit wrappers use the same class; its setter picks the high or low localized
            // table from the runtime type of the settings passed here.
            HighLimitSettings = new IN_ColorizerLimitSettings(s.HighLimitSettings, scriptingSupport);
            LowLimitSettings = new IN_ColorizerLimitSettings(s.LowLimitSettings, scriptingSupport);
            WarningOffsetSettings = new IN_ColorizerWarningSettings(s.WarningSettings, scriptingSupport);
        }

        [Output("High Limit Settings")]
        public IN_ColorizerLimitSettings HighLimitSettings { get; }

        [Output("Low Limit Settings")]
        public IN_ColorizerLimitSettings LowLimitSettings { get; }

        [Output("Warning Offset Settings")]
        public IN_ColorizerWarningSettings WarningOffsetSettings { get; }
    }
}
