/*
 * Menu action that opens a two-step prompt: pick any instrument, then simulate measurements with
 * it. The selection step gets no filter. The simulation step reads the chosen instrument from the
 * shared holder when it runs, and its second getter returns null. The action declares the
 * InstrumentExistenceInFacade subscription and reports itself supported in the SPC sample context.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Commands.Instruments
{
    public class SimulateMeasurementWithInstrumentUserAction : SubscribingUserAction
    {
        public override string MenuTitle
        {
            get;
        } = Localization.CommandStrings.Simulate_Measurements;

        public override string IconResource { get; } = "SimulateMeasurementIcon";

        public SimulateMeasurementWithInstrumentUserAction(IFacade facade) : base(facade)
        {
        }

        protected override Subscriptions Subscription => Subscriptions.InstrumentExistenceInFacade;

        protected override bool IsSupportedInSpcSampleContext => true;

        public override string Tooltip => Localization.TooltipStrings.Simulate_Measurements_Tooltip;

        protected override async Task OnExecute()
        {
            ToyHolder<Instrument> instrumentHolder = new();

            var promptSteps = new List<IPromptStep>
            {
                new SelectInstrumentStep(Facade, instrumentHolder, null),
                new SimulateMeasurementsWithInstrumentStep(Facade, () => instrumentHolder.Toy, () => null)
            };

            // The title is read through a lambda, so the workflow shows the localized menu title.
            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, promptSteps, () => MenuTitle));
        }
    }
}
