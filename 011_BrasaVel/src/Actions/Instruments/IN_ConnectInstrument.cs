/*
 * Exposes connecting one instrument to scripts. The Instrument path is parsed into an Instrument
 * and passed to a ConnectInstrumentCommand; after the run, the connected instrument is reported as
 * a wrapped IN_Instrument.
 */
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments
{
    [ExposeToScripting(Description = "Connect Instrument.")]
    [Category("Instruments")]
    public class IN_ConnectInstrument : ScriptingCommandWithFacade<ConnectInstrumentCommand>
    {
        public IN_ConnectInstrument()
        {
        }

        public IN_ConnectInstrument(string instrumentToConnect)
        {
            Instrument = instrumentToConnect;
        }
        
        [ListToStringInput("The instrument to connect.", typeof(Instrument), 
            inputOrder: 0, required: true, MappedArgument = "Instruments")]
        public string Instrument { get; set; }

        protected override ConnectInstrumentCommand OnGetCommandFromThis()
        {
            // InputValidator.Parse turns the path text into the Instrument object, which becomes
            // the command's only entry.
            InputValidator.Parse(() => Instrument, out Instrument instrument);
            return new ConnectInstrumentCommand(CurrentFacade, new() { instrument });
        }

        [Output("Connected instrument.")]
        public IN_Instrument ConnectedInstrument { get; private set; }
        
        protected override void HarvestResults()
        {
            if (_command == null) return;

            // The reported instrument is the connected one whose path equals the Instrument input.
            if (_command.ConnectedInstruments.HasElements())
            {
                ConnectedInstrument =
                    _command.ConnectedInstruments
                       .FirstOrDefault(i => i.GetPath(false).Equals(Instrument))
                      ?.Wrap(CurrentFacade) as IN_Instrument;
            }
            
            // check if already connected
            var pri = CurrentFacade.InstManager.PrimaryHudModel?.Toy;
            // A primary HUD instrument with a matching path is reported even when the command
            // lists no connected instruments, and it replaces any match found above.
            if (pri != null && pri.GetPath(false).Equals(Instrument))
                ConnectedInstrument = pri.Wrap(CurrentFacade) as IN_Instrument;
        }
    }
}
