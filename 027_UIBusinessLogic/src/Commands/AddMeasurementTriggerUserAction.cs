using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using UI.BusinessLogic.Commands.Thing;
using UI.Interfaces.Data;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.Localization;
using UI.Settings;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
#if UIKIT
using UnsupportedPlugins;
#endif


namespace UI.BusinessLogic.Commands
{
	public class AddMeasurementTriggerUserAction : UserAction
	{
		public AddMeasurementTriggerUserAction(IFacade facade)
			: base(facade)
		{
		}

		protected override async Task OnExecute()
		{
			var cmd = new AddMeasurementTriggerToyCommand(Facade);
			var triggerHolder = new ToyHolder<MeasurementTriggerToy>();

			var steps = new List<IPromptStep>
			{
				new AddToyStep<MeasurementTriggerToy>(Facade, () => cmd, triggerHolder),
				new ShowToyPropertiesStep(Facade, () => triggerHolder.Toy.Yield()),
				new SelectTriggersForMeasurementTriggerStep(Facade, triggerHolder)
			};

			var workflow = new PromptWorkflow(Facade, steps, () =>  CommandStrings.CreateMeasurementTrigger);

			Facade.PromptingManager.BeginPrompt(workflow);
		}

		public override string MenuTitle
		{
			get{ return CommandStrings.CreateMeasurementTrigger; }
		}

		public override string IconResource
		{
			get{ return "MeasurementTriggerIcon"; }
		}

		public override string Tooltip
		{
			get{ return TooltipStrings.CreateMeasurementTriggerTooltip; }
		}
	}
}
