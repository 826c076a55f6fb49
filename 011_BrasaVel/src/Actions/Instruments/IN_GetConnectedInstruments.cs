/*
 * Lists the instruments that the facade's instrument manager reports as connected, wrapping each
 * one as an IN_Instrument.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Gets connected instrument")]
    public class IN_GetConnectedInstruments : ScriptingCommand
    {
        [Output("Connected Instrument")]
        public List<IN_Instrument>? ConnectedInstruments { get; private set; }

        protected override async Task RunTask()
        {
            var connectedList = CurrentFacade.InstManager?.ConnectedInstruments;
            // With no instrument manager or no connected instruments, the output stays null rather
            // than becoming an empty list.
            if (connectedList != null && connectedList.Any())
            {
                // Each entry is cast to InstrumentToyViewModel, so an entry of another type would
                // throw InvalidCastException.
                ConnectedInstruments = connectedList
                .Select(ivm => new IN_Instrument((InstrumentToyViewModel)ivm))
                .ToList();
            }
        }
    }
}
