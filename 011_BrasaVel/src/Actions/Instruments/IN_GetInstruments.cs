/*
 * Lists every instrument view model in the project, connected or not, wrapping each one as an
 * IN_Instrument.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Gets all project instruments - connected and disconnected")]
    public class IN_GetInstruments : ScriptingCommand
    {
        [Output("Project instruments")]
        public List<IN_Instrument> Instruments { get; private set; } = [];

        protected override async Task RunTask()
        {
            // Materialized once so that the Any check and the projection enumerate the same
            // snapshot.
            var toyList = CurrentFacade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>().ToList();
            // With no instruments, the output keeps its initial empty list and is never null.
            if (toyList.Any())
            {
                Instruments = toyList
                .Select(ivm => new IN_Instrument((InstrumentToyViewModel)ivm))
                .ToList();
            }
        }
    }
}
