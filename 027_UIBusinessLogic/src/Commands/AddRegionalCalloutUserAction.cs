/*
 * Menu action that starts a two-step prompt workflow for creating regional callouts. OnExecute
 * captures the active graphics pane view model and picks a parent node: the toy exposed by the UI
 * context, or the building data node as a fallback. The first step adds a "Callouts" group through
 * a CreateGroupCommand, and the second step adds the callouts. Both steps receive the same
 * ToyHolder for the folder. The workflow is logged to the script recorder as a single
 * AddRegionalCalloutCommand.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
	public class AddRegionalCalloutUserAction : UserAction
	{
		public AddRegionalCalloutUserAction(IFacade facade) : base(facade)
		{
		}

		public override string MenuTitle
		{
			get { return CommandStrings.Create_Regional_Callouts; }
		}
		public override string IconResource
		{
			get { return "AddRegionalCalloutIcon"; }
		}
		public override string Tooltip
		{
			get { return TooltipStrings.CreateRegionalCalloutTooltip; }
		}

		protected override async Task OnExecute()
		{
			// Null when no active view has graphics; the second step's lambda returns this
			// captured value.
			var gpvm = Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel;

			// The cast throws if the UI context does not implement IExposeToy<Toy>. The fallback
			// only covers a null context or a null toy.
			var nodeParent = ((IExposeToy<Toy>)Facade.UIContext)?.GetToy() ?? Facade.Building.DataNode;

			ToyHolder<Node> calloutFolder = new ToyHolder<Node>();

			var steps = new List<IPromptStep>
			{
				new AddToyStep<Node>(Facade,
					() => new CreateGroupCommand(Facade, nodeParent, null, -1, Strings.Callouts ?? "",
						SelectionSource.UserInput),
					calloutFolder),
				new AddRegionalCalloutStep(Facade, () => gpvm, calloutFolder),
			};

			Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade,
				steps,
				() => CommandStrings.Create_Regional_Callouts)
			{
				LogSingleCommandToScriptRecorder = typeof(AddRegionalCalloutCommand),
			});
		}

		/// <summary>
		/// Lets the action run both in the viewer and in an SPC sample context.
		/// </summary>
		protected override bool IsSupportedInInspireViewer => true;
		protected override bool IsSupportedInSpcSampleContext => true;
	}
}
