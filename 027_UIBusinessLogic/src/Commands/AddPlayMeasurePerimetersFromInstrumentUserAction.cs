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
		// The cast throws if the single item is not an Instrument.
		if (toys.Count == 1)
		{
			actionList.Add(new AddPlayMeasurePerimetersFromInstrumentUserAction(facade, () => Strings.Measure_Perimeters, (Instrument)toys[0]));
		}
	}

	public AddPlayMeasurePerimetersFromInstrumentUserAction(IFacade facade, Func<string> newPlayToyName, Instrument instrument, Func<string> menuName = null) : base(facade, newPlayToyName, menuName)
	{
		_instrument = instrument;
	}

	/// <summary>
	/// The given instrument is added directly, in place of asking the user to pick one.
	/// </summary>
	protected override IPromptStep SelectOrAddInstrumentStep(ToyHolder<ScanInstructionSetToy> instruction)
	{
		return new AddToysToInputBucketStep(Facade, () => instruction.Toy.GetInstrumentBucket(), () => new List<Toy> { _instrument });
	}
}
