/*
 * Menu action, subscribed to cloud existence in the facade, that starts a prompt workflow with a
 * single DeleteCloudPointsStep for removing cloud points.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class DeleteCloudPointsUserAction : SubscribingUserAction
    {
        public DeleteCloudPointsUserAction(IFacade facade) : base(facade)
        {
        }

        public override string MenuTitle
        {
            get { return Strings.Cloud_Points; }
        }

        protected override Subscriptions Subscription
        {
            get { return Subscriptions.CloudExistenceInFacade; }
        }
        
        public override int Priority => 145;
        
        /// <summary>
        /// Returns a completed task as soon as the prompt has begun; the workflow then continues
        /// under the prompting manager.
        /// </summary>
        protected override Task OnExecute()
        {
            var workflow = new PromptWorkflow(Facade, new DeleteCloudPointsStep(this.Facade),
                () => Strings.DeleteCloudPoints);
            Facade.PromptingManager.BeginPrompt(workflow);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Marks the action as available in the SPC sample context.
        /// </summary>
        protected override bool IsSupportedInSpcSampleContext => true;

        public override string Tooltip => TooltipStrings.DeleteCloudPointsTooltip;
    }
}
