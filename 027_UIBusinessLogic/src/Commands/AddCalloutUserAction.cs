/*
 * Starts callout creation from the UI in one of two ways. From a context menu, or when Shift is
 * held outside unit tests, it runs AddCalloutWithNodeCommand at once on the context toys under the
 * data node, anchored at the graphics pane's last mouse point. Otherwise it begins a prompt
 * workflow: the first step creates a callout group, and the second adds callouts into it. The
 * parent of the new group is the holder of the UI context toy, or else the holder of the
 * building's data node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Localization;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands
{
	public class AddCalloutUserAction : UserAction
	{
		public AddCalloutUserAction(IFacade facade) : base(facade) { }
		public override string MenuTitle => FromContextMenu ? CommandStrings.Create_Callout : Strings.Create_Callouts;
		public override string IconResource => "CalloutIcon";
		public override string Tooltip => FromContextMenu ? "" : TooltipStrings.CreateCalloutTooltip;
		public bool FromContextMenu { get; set; }
		public IGraphicsPaneViewModel GraphicsPaneViewModel { get; set; }
		protected override async Task OnExecute()
		{
			// If UIContext or its toy is null, the chain yields null and the holder of the data
			// node's toy is used instead.
			Cubby nodeParent = Facade.UIContext?.GetToy()?.GetFirstHolderOfMe() ?? Facade.Building.DataNode.GetToy().GetFirstHolderOfMe();
			// The graphics pane is chosen in this order: the explicitly set pane, then the
			// workspace's active view with graphics, then the main graphics view model.
			var gpvm = GraphicsPaneViewModel ?? Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel;
			// IF in context menu mode or shift key pressed, then create quick 
			if (FromContextMenu || (!GARSALIA.Core.Globals.InUnitTest && IoC.GetInstance<IKeyboardHelper>().IsModifierKeyPressed(ModifierKeys.Shift)))
			{
				// Only context cubbies that descend from the data node are passed on, as toys, and
				// the pane's graphic settings are cast to the concrete GraphicSettings type.
				var ap = new AddCalloutWithNodeCommand(Facade, ContextCubbyViewModels.Where(cvm => cvm.IsDescendentOf(Facade.DataNode)).Select(cvm => cvm.GetToy()),
					(GraphicSettings)gpvm.GraphicSettings, gpvm.LastMousePoint, nodeParent);
				await ap.Run();
			}

			else
			{
				// Both steps share this holder, so the group node made by the first step is what
				// the AddCalloutStep receives.
				var nodeHolder = new ToyHolder<Node>();
				var steps = new List<IPromptStep> { new AddToyStep<Node>(Facade, () => new CreateGroupCommand(Facade, nodeParent, null, -1, Strings.Callouts), nodeHolder), new AddCalloutStep(Facade, nodeHolder, () => gpvm) };
				// The workflow names AddCalloutCommand as the single command type to log to the
				// script recorder.
				Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => Strings.Create_Callouts)
				{
					LogSingleCommandToScriptRecorder = typeof(AddCalloutCommand)
				});
			}
		}

		protected override bool IsSupportedInInspireViewer => true;
	}
}
