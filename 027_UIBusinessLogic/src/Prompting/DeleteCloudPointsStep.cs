/*
 * Lets the user select points in clouds that allow point deletion. A volume is built from
 * intermediate selections, and on the final selection the base class's accumulated selection
 * operations are handed to DeleteCloudPointsCommand.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.BusinessLogic.Prompting;

public class DeleteCloudPointsStep : CloudPointSelectionStep
{
	public DeleteCloudPointsStep(IFacade facade) : base(facade, () => PromptingStrings.Delete_Cloud_Points_Prompt_Text)
	{
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new DeleteCloudPointsStep(Facade);
	}

	public override bool IsToyValidForComponentSelection(Toy toy)
	{
		if (toy is Cloud cloud)
		{
			// Clouds that fail the building's CanPointsBeDeleted check are not offered; the out
			// reason is discarded.
			return cloud.CanPointsBeDeleted(Facade.Building, out _);
		}
		return false;
	}

	public override void OnIntermediateSelection(List<object> selectedObjects, SelectionSource source, bool isAdditive)
	{
		// isAdditive decides whether this selection adds to the volume built so far.
		SetVolumeFromSelection(selectedObjects, isAdditive);
    }

    protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		// selectedObjects is not read here; the command works from _selectionOperations.
		var cmd = new DeleteCloudPointsCommand(Facade, _selectionOperations);
		cmd.Run().Wait();
		return null;
	}
}
