/*
 * Offers a play-list action that recomputes the selected toys, where eligibility means only that a
 * toy implements IComputable. The static method applies that test to the context toys,
 * CanBeInputForPlayToy applies it to each toy while building, and the prompt path uses a step that
 * selects computables.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Prompting;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands;

public class AddPlayRecomputeUserAction : AddPlayInputBucketUserAction<PlayRecompute>
{

	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
		List<ICubbyViewModel> _, List<IToyViewModel> __,
		List<Toy> toys)
	{
		// Unlike the other input-bucket actions, this checks the toys themselves rather than their
		// view models. An empty list passes All, so the entry is listed.
		if (toys.All(t=> t is IComputable))
		{
			actionList.Add( new AddPlayRecomputeUserAction(facade) );	
		}
	}

	public AddPlayRecomputeUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, menuName, fromSelection, parent)
	{

	}

	protected override bool CanBeInputForPlayToy(Toy toy)
	{
		return toy is IComputable;
	}

	protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
	{
		return new AddInputsToNewPlayRecomputeToyCommand( Facade, selectedToys, TargetParent, IndexToAdd);

	}

	protected override SelectTargetsForPlayInputBucketStep<PlayRecompute> GetSelectTargetsStep(IFacade facade,
		ToyHolder<PlayRecompute> holder)
	{
		return new SelectComputablesForPlayRecomputeStep( facade, holder);
	}

	protected override string PlayToyLabel => Strings.RecomputeObjects;

    protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlayRecompute>);
}
