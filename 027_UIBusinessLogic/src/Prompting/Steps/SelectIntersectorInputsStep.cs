using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

/// <summary>
/// Collects the inputs for one or more intersector constructions, repeating until an intersector
/// has two inputs.
/// </summary>
public class SelectIntersectorInputsStep : SelectionStep
{
	private readonly Func<IEnumerable<Construction>> intersectorFunc;

	public SelectIntersectorInputsStep(IFacade facade, Func<IEnumerable<Construction>> intersectorFunc)
		: base(facade, () => PromptingStrings.Intersector_Prompt_Text)
	{
		this.intersectorFunc = intersectorFunc;
	}

	protected override IPromptStep OnMakeCopy() => new SelectIntersectorInputsStep(Facade, intersectorFunc);
	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		// Candidates must be physical toys or constructions, excluding CAD and clouds below.
		if (toy is not PhysicalToy and not Construction)
		{
			return false;	// underlying implementation must be mesh or construction
		}
		if (toy is CADToy)
		{
			return false;	// CAD does not make sense for constructions
		}
		if (toy is Cloud)
		{
			return false;	// this new intersector support does not fit well with cloud measurement support
		}
		// The candidate must suit every intersector at once, since one pick is copied into all of
		// them.
		return intersectorFunc().All(c => CandidateIsSelectableForIntersector(toy, c));
	}

	private bool CandidateIsSelectableForIntersector(GARSALIA.Data.Framework.Toy toyCandidate, Construction intersector)
	{
		var children = intersector.GetInputBucket().GetChildToysAndDrillContainers();
		// Two or more inputs means the intersector is full and accepts nothing more.
		if (children.Count >= 2)
		{
			return false;	// already fully defined
		}
		if (children.Count == 0)
		{
			return true;	// first input - can be anything
		}
		var firstChild = children.First();
		// The second input must share the first input's basis: mesh with mesh, construction with
		// construction.
		return firstChild is PhysicalToy && toyCandidate is PhysicalToy || firstChild is Construction && toyCandidate is Construction;	// always construction basis or always mesh basis
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		var vm = (IToyViewModel)selectedObjects[0];
		var toy = vm.GetToy();
		// The holder is copied rather than the toy moved, so the picked item stays in the model.
		var holder = toy.GetFirstHolderOfMe();  // we need the cubby that holds the target toy, because we're copying to leave it in the model
		var allComplete = false;
		foreach (var intersector in intersectorFunc())
		{
			if (holder != null)  // even if the target is at root level, it is held by a cubby
			{
				var bucket = intersector.GetInputBucket();
				var cmd = new CopyCommand(Facade, holder.Yield(), bucket);
				cmd.Run().Wait();
			}
			// With several intersectors, one reaching two inputs is enough to stop repeating.
			allComplete |= intersector.GetInputBucket().GetChildToysAndDrillContainers().Count >= 2;	// regardless of order, we have enough at this point
		}

		// A fresh copy of this step is queued to collect the next input.
		return allComplete ? null : MakeCopy().Yield();		// repeat the step, basically
	}
}
