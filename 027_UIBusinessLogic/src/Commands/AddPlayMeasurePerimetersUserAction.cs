/*
 * Creates a PlayMeasurePerimetersToy and then chains three prompt steps: create a scan instruction
 * set, choose its instrument, add a perimeter. All three steps share one ToyHolder, which is still
 * empty when the list is built. The instrument and perimeter steps are virtual, so subclasses can
 * replace either with a preset Instrument or PerimeterToy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands;

public class AddPlayMeasurePerimetersUserAction : AddPlayToyUserActionWithPromptSteps<PlayMeasurePerimetersToy>
{
	public override int Priority => 951;

	public AddPlayMeasurePerimetersUserAction(IFacade facade, Func<string> newPlayToyName, Func<string> menuName = null)
		: base(facade, newPlayToyName, menuName)
	{
	}

	protected override List<IPromptStep> AfterPlayToyCreation(ToyHolder<PlayMeasurePerimetersToy> playPerimeters)
	{
		List<IPromptStep> steps = new List<IPromptStep>();
		ToyHolder<ScanInstructionSetToy> instruction = new ToyHolder<ScanInstructionSetToy>();
		// Order matters here because the later steps dereference instruction.Toy, so the step that
		// creates the scan instruction set must come first.
		steps.Add(new CreateScanInstructionStep(Facade, playPerimeters, instruction));
		steps.Add(SelectOrAddInstrumentStep(instruction));
		steps.Add(SelectOrAddPerimeterStep(instruction));
		return steps;
	}

	protected virtual IPromptStep SelectOrAddInstrumentStep(ToyHolder<ScanInstructionSetToy> instructionHolder)
	{
		// The set is read through lambdas, so selecting an instrument assigns it to whatever set
		// the holder contains at that moment.
		return ScanInstructionViewModel.SelectInstrumentStep(Facade, () => instructionHolder.Toy, (instrument) => ScanInstructionViewModel.SetInstrumentCommand(Facade, instrument, instructionHolder.Toy));
	}

	protected virtual IPromptStep SelectOrAddPerimeterStep(ToyHolder<ScanInstructionSetToy> instruction)
	{
		// Uses the first scan instruction in the set, or null when the set has none yet.
		return new AddPerimeterToInputBucketStep(Facade, instruction, () => instruction.Toy.GetScanInstructions().FirstOrDefault());
	}

	/// <summary>
	/// Script recording logs this action as a single AddPlayToyCommand for the measure-perimeters
	/// toy type.
	/// </summary>
	protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlayMeasurePerimetersToy>);
}
