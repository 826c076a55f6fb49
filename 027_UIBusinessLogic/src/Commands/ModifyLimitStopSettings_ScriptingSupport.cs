/*
 * Holds a parent with colorization settings and a child role. The limit-stop and warning-offset
 * commands take it, and WarningOffsetCommand exposes it as ScriptSupport.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;

namespace UI.BusinessLogic.Commands
{
    public class ModifyLimitStopSettings_ScriptingSupport
    {
        public IHaveColorizedOutput ParentWithColorizationSettings { get; }
        public PrescribedChild Role { get; }

        public ModifyLimitStopSettings_ScriptingSupport(IHaveColorizedOutput parentWithColorizationSettings, PrescribedChild role)
        {
            ParentWithColorizationSettings = parentWithColorizationSettings;
            Role = role;
        }
    }
}
