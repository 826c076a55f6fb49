/*
 * Runs a command that adds scan points to the instruction set in one holder, then puts the
 * command's new toy into a second holder. Later steps that share that second holder can read the
 * result from it.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Collections.Generic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Instruments;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting;

public class AddNewScanPointsInstructionStep : PromptStepBase
{
    private readonly ToyHolder<ScanInstructionSetToy> _instruction;
    private readonly ToyHolder<ScanInstructionToy> _scanPointsHolder;
    private readonly List<PerimeterToy> _perimeterToys;

    public AddNewScanPointsInstructionStep(IFacade facade, ToyHolder<ScanInstructionSetToy> instruction, ToyHolder<ScanInstructionToy> scanPointsHolder, List<PerimeterToy> perimeterToys)
        : base(facade)
    {
        _instruction = instruction;
        _scanPointsHolder = scanPointsHolder;
        _perimeterToys = perimeterToys;
    }

    protected override UI.Interfaces.Prompting.IPromptStep OnMakeCopy()
    {
        // The copy shares the same holders and perimeter list, so its result lands in the same
        // holder as the original's.
        return new AddNewScanPointsInstructionStep(Facade, _instruction, _scanPointsHolder, _perimeterToys);
    }

    protected override void OnBegin()
    {
        AddScanPointsInstructionCommand cmd = new AddScanPointsInstructionCommand(Facade, _instruction.Toy, _perimeterToys);
        // Blocks until the command finishes, so NewToy is set before it is stored in
        // _scanPointsHolder.
        cmd.Run().Wait();
        _scanPointsHolder.Toy = cmd.NewToy;
    }
}
