/*
 * A selection step that accepts any FrameToy and stores the choice in a shared ToyHolder instead
 * of changing the working frame itself. Unlike SetWorkingFrameStep, it does not filter out invalid
 * frames or the current working frame. Copies made by OnMakeCopy share the same holder, so the
 * last selection made through any copy wins.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting;

public class SetPlayWorkingFrameStep : SelectionStep
{
	private readonly ToyHolder<FrameToy> _holder;
	public SetPlayWorkingFrameStep(IFacade facade, ToyHolder<FrameToy> holder) : base(facade, () => PromptingStrings.Select_working_frame_)
	{
		_holder = holder;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new SetPlayWorkingFrameStep(Facade, _holder);
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructionNominal;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		return toy is FrameToy;
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// Only the first selected object is read. If its toy is not a FrameToy, the as-cast stores
		// null in the holder.
		_holder.Toy = ((IToyViewModel) selectedObjects[0]).GetToy() as FrameToy;

		return null;
	}
}
