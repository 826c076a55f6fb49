/*
 * Jumps an instrument to a new position and reports the resulting instrument. OnSetThisFromCommand
 * fills the two name inputs from an existing command. OnGetCommandFromThis resolves those names
 * into a single JumpInstrumentInstruction. HarvestResults waits for changes before reading the
 * first destination result.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting(Description = "Jump an Instrument.")]
public class IN_JumpInstrument : ScriptingCommandWithFacade<JumpInstrumentCommand>
{
    public IN_JumpInstrument()
    { }

    public IN_JumpInstrument(string? instrument, string? destinationInstrument = null)
    {
        OldInstrument = instrument;
        DestinationInstrument = destinationInstrument;
    }

    /// <summary>
    /// Excluded from input validation; the name is resolved only in OnGetCommandFromThis.
    /// </summary>
    [Input("Original instrument.", excludeFromValidation: true)]

    public string? OldInstrument { get; set; }

    [Input("Destination instrument.", false, "None", excludeFromValidation: true)]
    [CanBeNull]
    [NoWarnings]
    public string? DestinationInstrument { get; set; }

    /// <summary>
    /// Only the first instruction is mapped back, so any further instructions in the command are
    /// not represented by these inputs.
    /// </summary>
    protected override void OnSetThisFromCommand(JumpInstrumentCommand cmd)
    {
        var instructions = cmd.JumpInstructions;
        if (instructions?.Count > 0)
        {
            OldInstrument = instructions[0].InstrumentFrom.GetPath(false);
            // DestinationInstrument becomes null when the first instruction has no target
            // instrument.
            DestinationInstrument = instructions[0]?.InstrumentTo?.GetPath(false);
        }
    }

    protected override JumpInstrumentCommand? OnGetCommandFromThis()
    {
        InputValidator.Parse(() => OldInstrument, out Instrument instrumentFromResolved);
        // The destination may resolve to null, matching its default of None.
        InputValidator.Parse(() => DestinationInstrument, out Instrument? instrumentToResolved);

        JumpInstrumentInstruction inst = new(instrumentFromResolved, instrumentToResolved);
        return new JumpInstrumentCommand(CurrentFacade, inst);
    }

    protected override void HarvestResults()
    {
        // Changes are awaited before DestinationResults is read.
        WaitForChanges();
        var result = _command.DestinationResults;
        if (result?.Count > 0)
        {
            // Only the first destination is reported, and it is looked up again by its path
            // through the command's facade.
            NewInstrument = new IN_Instrument(_command.Facade, result[0].GetPath(false));
        }
    }

    /// <summary>
    /// The newly created Instrument, after RunSync()
    /// </summary>
    [Output("Instrument created - set after Run().")]
    public IN_Instrument? NewInstrument { get; private set; }
}
