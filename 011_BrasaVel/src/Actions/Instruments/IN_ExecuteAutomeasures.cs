/*
 * Resolves a list of automeasure names and starts a multi-pass measurement over them, running that
 * command synchronously.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Executes set of Automeasures.")]
    public class IN_ExecuteAutomeasures : ScriptingCommand
    {
        public IN_ExecuteAutomeasures()
        {
        }

        public IN_ExecuteAutomeasures(List<string> automeasures)
        {
            AutomeasureList = automeasures;
        }

        [Input("List of Automeasure objects to execute", false)]
        public List<string>? AutomeasureList { get; set; }

        protected override async Task RunTask()
        {
            // Each name must resolve to an AutoMeasurePoints object, and the resolved list is
            // handed to the command as a whole.
            InputValidator.Parse(() => AutomeasureList, out List<AutoMeasurePoints> acList);
            StartMultiPassMeasurementCommand cmd = new(CurrentFacade, acList);
            RunSync(cmd);
        }
    }
}
