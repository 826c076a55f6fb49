/*
 * Disconnects a list of named instruments by parsing them into Instrument objects and passing them
 * to a DisconnectInstrumentCommand.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting(Description = "Disconnect Instrument.")]
public class IN_DisconnectInstrument : ScriptingCommandWithFacade<DisconnectInstrumentCommand>
{
   
    /// <summary>
    /// Defaults to true, both here and in the attribute, and maps onto the command's
    /// SyncWithPlayToy.
    /// </summary>
    [Input("Synchronize with Play item.", false, true, mappedArgument: nameof(DisconnectInstrumentCommand.SyncWithPlayToy))]
    public bool SyncWithPlayItem { get; set; } = true;

    public IN_DisconnectInstrument()
    {
    }

    public IN_DisconnectInstrument(List<string> instrumentName, bool syncWithPlayItem = true)
    {
        Instruments = instrumentName;
        SyncWithPlayItem = syncWithPlayItem;
    }

    [ListInput("The instrument.", typeof(string), typeof(Instrument))]
    public List<string>? Instruments { get; set; }

    protected override DisconnectInstrumentCommand? OnGetCommandFromThis()
    {
        InputValidator.Parse(() => Instruments, out List<Instrument>? instrumentList);
        // The third argument is fixed at false and is not exposed as a script input.
        return new DisconnectInstrumentCommand(CurrentFacade, instrumentList, false, SyncWithPlayItem);
    }
}
