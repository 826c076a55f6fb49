/*
 * Offers the measure-perimeters action for one selected Instrument. The static context hook adds
 * it to the menu list. The override replaces the base instrument-selection prompt with a step that
 * puts the stored instrument straight into the new scan instruction's instrument bucket, so the
 * user is not asked to pick one.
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

public class AddPlayMeasurePerimetersFromInstrumentUserAction : AddPlayMeasurePerimetersUserAction
{
	private readonly Instrument _instrument;

	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
	{
		// Offered only when the single item is an Instrument.
		if (toys.Count == 1 && toys[0] is Instrument instrument)
		{
			actionList.Add(new AddPlayMeasurePerimetersFromInstrumentUserAction(facade, () => Strings.Measure_Perimeters, instrument));
		}
	}

	public AddPlayMeasurePerimetersFromInstrumentUserAction(IFacade facade, Func<string> newPlayToyName, Instrument instrument, Func<string> menuName = null) : base(facade, newPlayToyName, menuName)
	{
		_instrument = instrument;
	}

	protected override IPromptStep SelectOrAddInstrumentStep(ToyHolder<ScanInstructionSetToy> instruction)
	{
		// Both arguments are lambdas, so instruction.Toy is read only when this step runs. By then
		// the preceding CreateScanInstructionStep in the base workflow has had its turn with the
		// shared holder.
		return new AddToysToInputBucketStep(Facade, () => instruction.Toy.GetInstrumentBucket(), () => new List<Toy> { _instrument });
	}
}
