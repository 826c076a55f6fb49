using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using GARSALIA.Core;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.Settings;
using UI.Localization;
using Prism.Properties;
#if UIKIT
using Aspect.Native;
#endif


namespace UI.BusinessLogic.Commands
{
	public class AddCrossSectionUserAction : UserAction
	{
		public AddCrossSectionUserAction(IFacade facade)
			: base(facade)
		{
		}

		protected override async Task OnExecute()
		{
			var csHolder = new ToyHolder<CrossSectionAnalysis>();
			var crossSectionCmd = new CreateCrossSectionCommand(Facade);

			var steps = new List<IPromptStep>
			{
				new AddToyStep<CrossSectionAnalysis>(Facade, () => crossSectionCmd, csHolder),
				new ShowToyPropertiesStep(Facade, () => csHolder.Toy.Yield()),
				new SelectCrossSectionNominalStep(Facade, () => csHolder.Toy, false),
				new AddActualsForCrossSectionStep(Facade, () => csHolder.Toy.YieldList()),
				new AddPlanesToCrossSectionStep(Facade, () => csHolder.Toy),
			};
			Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () =>CommandStrings.Create_Cross_Section_Analysis) { LogSingleCommandToScriptRecorder = typeof(CreateCrossSectionCommand) });
		}

		
		public override string MenuTitle
		{
			get{ return CommandStrings.Create_Cross_Section_Analysis; }
		}

		public override string IconResource
		{
			get{ return "CrossSectionIcon"; }
		}

		public override string Tooltip
		{
			get{ return TooltipStrings.AddCrossSectionTooltip; }
		}
	}
}
