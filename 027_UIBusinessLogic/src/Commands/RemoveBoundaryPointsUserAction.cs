/*
 * Menu action, offered when clouds exist and also in the SPC sample context, that starts an
 * interactive prompt built around a RemoveBoundariesStep. OnExecute only begins the workflow and
 * returns a completed task at once; the points are removed later, as the prompt goes on.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RemoveBoundaryPointsUserAction : SubscribingUserAction
    {
        public RemoveBoundaryPointsUserAction(IFacade facade) : base(facade)
        {
        }

        public override string MenuTitle => CommandStrings.RemoveBoundaries;

        protected override Subscriptions Subscription => Subscriptions.CloudExistenceInFacade;

        public override int Priority => 145;

        protected override Task OnExecute()
        {
            IPromptWorkflow promptWorkflow = new PromptWorkflow(Facade, new RemoveBoundariesStep(Facade),
                () => CommandStrings.RemoveBoundaries);

            Facade.PromptingManager.BeginPrompt(promptWorkflow);

            return Task.CompletedTask;
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        public override string Tooltip => TooltipStrings.RemoveBoundariesTooltip;
    }
}
