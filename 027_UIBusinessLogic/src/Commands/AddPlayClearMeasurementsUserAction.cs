/*
 * Offers a play-list action that clears measurements on the selected toys. It plugs
 * remeasure-based eligibility, its own command and a target-selection step into the shared
 * input-bucket flow. The static method decides whether the menu entry is listed, and the overrides
 * then decide, toy by toy, whether the action can build its command.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands;


public class AddPlayClearMeasurementsUserAction : AddPlayInputBucketUserAction<PlayClearMeasurements>
{
	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> __, List<IToyViewModel> toyVms, List<Toy> _)
	{
		// All returns true on an empty list, so the entry is still offered when the context has no
		// toy view models. The cubby and toy lists are not consulted here, and the Locked test is
		// left to CanBeInputForPlayToy.
		if (toyVms.All(tvm=>RemeasureUserAction.CanRemeasureToyVm(tvm)))
		{
			actionList.Add( new AddPlayClearMeasurementsUserAction( facade) );
		}
	}

	

	public AddPlayClearMeasurementsUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, menuName, fromSelection, parent)
	{

	}

	protected override bool CanBeInputForPlayToy(Toy toy)
	{
		return RemeasureUserAction.CanRemeasureToyVm(Facade.ViewModelManager.ViewModelForToy(toy)) && !toy.Locked;
	}

	protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
	{
		return new AddInputsToNewPlayClearMeasurementsToyComand( Facade, selectedToys, TargetParent, IndexToAdd);

	}

	protected override SelectTargetsForPlayInputBucketStep<PlayClearMeasurements> GetSelectTargetsStep(IFacade facade,
		ToyHolder<PlayClearMeasurements> holder)
	{
		return new SelectTargetsForPlayClearMeasurementTargetsStep( facade, holder);
	}

	protected override string PlayToyLabel => Strings.Clear_Measurements;

    protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlayClearMeasurements>);
}
