/*
 * Menu and toolbar action that starts a prompt workflow with a single face-operation step set to
 * Reverse, titled with the Reverse CAD Faces string. It subscribes to the facade's CAD-existence
 * notifications.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ReverseCadFacesUserAction : SubscribingUserAction
    {
        public override string IconResource { get; } = "ReverseFacesIcon";

        public ReverseCadFacesUserAction(IFacade facade) : base(facade)
        {
        }

        protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

        /// <summary>
        /// No await occurs: the method hands the workflow to the prompting manager and its task
        /// completes without waiting on the prompt.
        /// </summary>
        protected override async Task OnExecute()
        {
            // The title is passed as a lambda, so the localized string is read when the workflow
            // asks for it.
            var prompt = new PromptWorkflow(Facade,
                new FaceOperationStep(Facade,
                    CadFaceOperation.Reverse),
                () => CommandStrings.Reverse_CAD_Faces);

            // begin the workflow
            Facade.PromptingManager.BeginPrompt(prompt);
        }
        public override string MenuTitle => CommandStrings.Reverse_CAD_Faces;

        public override string Tooltip => TooltipStrings.Reverse_CAD_Faces_Tooltip;

    }
}
