/*
 * Offers the measure-perimeters action for one selected PerimeterToy. The override swaps the base
 * perimeter prompt for an AddNewScanPointsInstructionStep that receives the remembered perimeter,
 * so the user does not choose one. The other base steps still run as before: creating the scan
 * instruction set and choosing an instrument.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Commands;

public class AddPlayMeasurePerimetersFromPerimetersUserAction : AddPlayMeasurePerimetersUserAction
{
	private readonly PerimeterToy _perimeterToy;

	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
	{
		// The action is only offered when the single item is a PerimeterToy.
		if (toys.Count == 1 && toys[0] is PerimeterToy perimeterToy)
		{
			actionList.Add(new AddPlayMeasurePerimetersFromPerimetersUserAction(facade, () => Strings.Measure_Perimeters, perimeterToy));
		}
	}

	public AddPlayMeasurePerimetersFromPerimetersUserAction(IFacade facade, Func<string> newPlayToyName, PerimeterToy perimeterToy, Func<string> menuName = null) : base(facade, newPlayToyName, menuName)
	{
		_perimeterToy = perimeterToy;
	}

	protected override IPromptStep SelectOrAddPerimeterStep(ToyHolder<ScanInstructionSetToy> instruction)
	{
		// A fresh, empty ScanInstructionToy holder is passed for this step's own use, while the
		// set-level holder is the one shared with the earlier base steps.
		return new AddNewScanPointsInstructionStep(Facade, instruction, new ToyHolder<ScanInstructionToy>(), new List<PerimeterToy> { _perimeterToy });
	}
}
