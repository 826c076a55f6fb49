/*
 * Menu action that starts a two-step prompt: the user selects clouds, then MergeCloudsStep merges
 * them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class MergeCloudsUserAction : UserAction
{
	public MergeCloudsUserAction(IFacade facade) : base(facade)
	{
	}

	protected override async Task OnExecute()
	{
		// The same list instance is handed to both steps, so the merge step sees exactly the
		// clouds the selection step collected. The merge step must therefore follow it in the
		// workflow.
		List<Cloud> cloudList = new List<Cloud>();
		SelectCloudsForMergeCloudStep step = new SelectCloudsForMergeCloudStep(Facade, () => PromptingStrings.Select_clouds_to_merge, cloudList);
		MergeCloudsStep mergeCloudsStep = new MergeCloudsStep(Facade, cloudList);

		PromptWorkflow workflow = new PromptWorkflow(Facade, [step, mergeCloudsStep], () => CommandStrings.Merge_Clouds);
		Facade.PromptingManager.BeginPrompt(workflow);
	}

	public override string MenuTitle => CommandStrings.Merge_Clouds;

	public override string IconResource => "CloudCombinerIcon";

	public override string Tooltip => TooltipStrings.MergeCloudsTooltip;
}
