/*
 * Menu action that starts a one-step prompt workflow in which the user selects cloud points and
 * CopyPointsToCloudStep copies them into a separate cloud.
 */
using System.Threading.Tasks;
using GARSALIA.Core;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class MakeCloudFromCloudPointsUserAction : UserAction, IMenuUserAction
{
	public MakeCloudFromCloudPointsUserAction(IFacade facade) : base(facade)
	{
	}

	public override string MenuTitle => PropertyStrings.Make_Cloud_from_Cloud_Points;

	public override string IconResource => "CloudFromCloudPointsIcon";

	public override string Tooltip => TooltipStrings.MakeCloudFromCloudPointsTooltip;

	protected override async Task OnExecute()
	{
		CopyPointsToCloudStep copyPointsToCloudStep = new CopyPointsToCloudStep(Facade, PromptingStrings.Select_cloud_points_to_copy_to_a_separate_cloud);
		// The prompt is started but not awaited, so OnExecute returns once the workflow begins,
		// not when the user finishes it.
		Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, copyPointsToCloudStep.YieldList(), () => PropertyStrings.Make_Cloud_from_Cloud_Points));
	}
}
