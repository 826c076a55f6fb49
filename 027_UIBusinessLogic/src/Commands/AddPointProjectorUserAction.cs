/*
 * Starts a guided prompt that creates a point projector construction, then has the user pick its
 * points and its target. All steps read the construction from the same ToyHolder, which the first
 * step fills. Their lambdas therefore return the created toy when they run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using GARSALIA.Core;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.Localization;
using UI.Interfaces.Prompting;


namespace UI.BusinessLogic.Commands
{
	public class AddPointProjectorUserAction : UserAction
	{
		public AddPointProjectorUserAction(IFacade facade) : base(facade)
		{
		}
		protected override async Task OnExecute()
		{
			var steps = new List<IPromptStep>();
			var pProjHolder = new ToyHolder<Construction>();

			var createProjectorCmd = new CreateConstructionCommand(Facade, new PointProjectorBehavior(), true);
			steps.Add(new AddToyStep<Construction>(Facade, () => createProjectorCmd, pProjHolder));
			steps.Add(new ShowToyPropertiesStep(Facade, () => pProjHolder.Toy.Yield()));
			steps.Add(new SelectPointProjectorPointsStep(Facade, () => pProjHolder.Toy.Yield()));
			steps.Add(new SelectPointProjectorTargetStep(Facade, () => pProjHolder.Toy.Yield()));
			// Properties are shown a second time, after the points and target have been picked.
			steps.Add(new ShowToyPropertiesStep(Facade, () => pProjHolder.Toy.Yield()));

			// CreateConstructionCommand is given as the type for LogSingleCommandToScriptRecorder.
			Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => CommandStrings.Create_Point_Projector) { LogSingleCommandToScriptRecorder = typeof(CreateConstructionCommand) });
		}

		public override string MenuTitle
		{
			get{ return CommandStrings.Create_Point_Projector; }
		}

		public override string IconResource
		{
			get{ return "ProjectorIcon"; }
		}

		public override string Tooltip
		{
			get{ return TooltipStrings.AddPointProjectorTooltip; }
		}

	}
}
