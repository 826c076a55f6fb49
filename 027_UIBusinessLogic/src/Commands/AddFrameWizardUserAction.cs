/*
 * Starts a guided prompt that creates a frame construction and then asks the user for its input
 * features. A shared ConstructionHolder carries the toy made by the first step to the later steps.
 * The lambdas read csHolder.Toy only when each step runs, so they see the created construction.
 * After creation the steps show properties and ask for primary, secondary and tertiary inputs, the
 * tertiary ones going to the origin bucket. Finally the measurement target moves to the first
 * invalid input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Logging;
using UI.Localization;
using GARSALIA.Core;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands
{
	public class AddFrameWizardUserAction : UserAction
	{
		public override string IconResource { get; } = "FrameIcon";

		public AddFrameWizardUserAction(IFacade facade) : base(facade)
		{
		}

		protected override async Task OnExecute()
		{
			var csHolder = new ConstructionHolder(() => new FrameWizardBehavior());
			// The secondary and tertiary steps take an extra condition that is true while the
			// primary bucket has no direct child toys.
			var steps = new List<IPromptStep>
			{
				new CreateConstructionStep(Facade, csHolder, false),
				new ShowToyPropertiesStep(Facade, () => csHolder.Toy.YieldList()),
				new SelectInputsForFrameFromAxesStep(Facade, () => csHolder.Toy, () => csHolder.Toy.GetPrimaryBucket(), () => UI.Localization.PromptingStrings.SelectPrimaryFeaturesPrompt),
				new SelectInputsForFrameFromAxesStep(Facade, () => csHolder.Toy, () => csHolder.Toy.GetSecondaryBucket(), () => UI.Localization.PromptingStrings.SelectSecondaryFeaturesPrompt, () => !csHolder.Toy.GetPrimaryBucket().GetDirectChildToys().Any()),
				new SelectInputsForFrameFromAxesStep(Facade, () => csHolder.Toy, () => csHolder.Toy.GetOriginBucket(), () => UI.Localization.PromptingStrings.SelectTertiaryFeaturePrompt, () => !csHolder.Toy.GetPrimaryBucket().GetDirectChildToys().Any()),
				new SetFirstInvalidInputAsMeasurementTarget(Facade, () => csHolder.Toy.GetInputBucket(), () => Facade.InstManager.PrimaryHudModel?.Toy, false) // Ensure measure target moved to first invalid input
			};
			// The title creates a FrameWizardBehavior only to read its descriptive name.
			// CreateConstructionCommand is given as the type for LogSingleCommandToScriptRecorder.
			Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => string.Format(CommandStrings.Create__0_, new FrameWizardBehavior().DescriptiveName)) { LogSingleCommandToScriptRecorder = typeof(CreateConstructionCommand) });
		}

		public override string MenuTitle => CommandStrings.Construct_Frame;

		public override string Tooltip
		{
			get{ return TooltipStrings.AddFrameWizardTooltip; }
		}

	}
}
