/*
 * Offers a user action that starts an interactive prompt for moving callout anchors.
 * AddUserActionsForContext decides whether the action is listed. CanExecute re-validates the
 * context and caches the callouts, and OnExecute hands that cached list to a single-step prompt
 * workflow, so CanExecute must run before OnExecute.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RepositionCalloutAnchorUserAction : UserAction
    {
        private List<CalloutToy> _contextCallouts;

        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
            List<ICubbyViewModel> __, List<IToyViewModel> ___, List<GARSALIA.Data.Framework.Toy> toys)
        {
            // All is true for an empty toy list, so the action can be listed with nothing
            // selected; CanExecute then rejects it because the cached list is empty.
            var allCallouts = toys.All(t => RepositionCalloutAnchorCommand.CanAnchorBePositionedOnCallout(facade, t as CalloutToy));

            if (allCallouts)
            {
                actionList.Add(new RepositionCalloutAnchorUserAction(facade));
            }
        }

        public RepositionCalloutAnchorUserAction(IFacade facade)
            : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            var repStep = new RepositionCalloutAnchorStep(Facade, _contextCallouts);
            // The workflow gets one step and a title callback; BeginPrompt hands it to the
            // prompting manager.
            var prompt = new PromptWorkflow(Facade, repStep.Yield(), () => Strings.RepositionAnchor, null);

            Facade.PromptingManager.BeginPrompt(prompt);
        }
        
        protected override bool CanExecute()
        {
            var toys = ContextToys;

            if (!toys.All(toy => toy is CalloutToy))
            {
                return false;
            }
            
            // Cached for OnExecute, so it reflects the context seen by the latest CanExecute call.
            _contextCallouts = toys.Cast<CalloutToy>().ToList();

            // Check if any specific command executor can execute this 
            if (!RepositionCalloutAnchorCommand.CanExecute(_contextCallouts))
            {
                return false;
            }

            return _contextCallouts.Any();
        }
		
		public override string MenuTitle => Strings.RepositionAnchor;
    }
}
