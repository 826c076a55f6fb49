/*
 * Requests a sweep on the facade, then waits until the building change queue has caught up.
 */
using BrasaVel.Actions.Base;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Managers;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Waits on any calculations to complete.")]
    public class IN_WaitForCalculationsToComplete : ScriptingCommand
    {
        public override string Description { get; protected set; } = "Wait for calculations";
        protected override async Task RunTask()
        {
            // The sweep is requested before the wait, so the work it queues is included in what
            // the wait covers.
            CurrentFacade.DemandSweep();
            CurrentFacade.WaitForBuildingChangeQueueToCatchUp();
        }
    }
}
