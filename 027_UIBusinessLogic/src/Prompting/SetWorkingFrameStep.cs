/*
 * A selection step that changes the building's working frame. It offers only frames that are Valid
 * and are not already the working frame, compared by reference. Picking one runs
 * SetWorkingFrameCommand and blocks until it finishes. The step returns null from OnSelected
 * instead of any follow-up steps.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting;

public class SetWorkingFrameStep : SelectionStep
{
	public SetWorkingFrameStep(IFacade facade) : base(facade, () => PromptingStrings.Select_working_frame_)
	{
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new SetWorkingFrameStep(Facade);
	}

	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions;
	protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructionNominal;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		// Excluding the current working frame by reference keeps the user from re-selecting the
		// frame that is already active.
		return toy is FrameToy frame && frame.Valid
		                            && !ReferenceEquals(Facade.Building.Converter.WorkingFrameToy, frame);
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		var frame = (FrameToy) ((IToyViewModel) selectedObjects[0]).GetToy();
		var cmd = new SetWorkingFrameCommand(Facade, frame);
		// Wait blocks the step until the command completes.
		cmd.Run().Wait();

		return null;
	}
}
