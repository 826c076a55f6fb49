/*
 * Exposes ForceRefreshCommand to scripts: OnGetCommandFromThis builds it for the current facade,
 * and the command takes no inputs.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Force refresh of all objects.
    /// </summary>
    [ExposeToScripting(description: "Force refresh of all objects")]
    public class IN_ForceRefresh: ScriptingCommandWithFacade<ForceRefreshCommand>
    {
        public IN_ForceRefresh()
        {

        }

        protected override ForceRefreshCommand OnGetCommandFromThis()
        {
            return new ForceRefreshCommand(CurrentFacade);
        }
    }
}
