/*
 * Offers anchor repositioning for drawing callouts as a user action. It is listed only for a
 * single drawing callout whose model callout can have its anchor moved. CanExecute re-validates
 * the whole context and caches the drawing callouts, which OnExecute passes to a one-step prompt,
 * so CanExecute must run first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class RepositionDrawingCalloutAnchorUserAction : UserAction
{
    private List<DrawingCallout> _contextCallouts;

    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> _, List<IToyViewModel> toyVms, List<GARSALIA.Data.Framework.Toy> toys)
    {
        // The drawing callout's model callout decides, as for the reposition button.
        if (toyVms.Count == 1 && (toyVms[0] as DrawingCalloutToyViewModel)?.CalloutVm is PointReducibleCalloutViewModel calloutVm
            && RepositionCalloutAnchorCommand.CanAnchorBePositionedOnCallout(facade, calloutVm.Toy))
        { 
            // Facade is set through the object initializer; no constructor argument carries it.
            actionList.Add(new RepositionDrawingCalloutAnchorUserAction{ Facade = facade });
        }
    }

    protected override async Task OnExecute()
    {
        var repStep = new RepositionDrawingCalloutAnchorStep(Facade, _contextCallouts);
        var prompt = new PromptWorkflow(Facade, repStep.Yield(), () => Strings.RepositionAnchor, null);

        Facade.PromptingManager.BeginPrompt(prompt);
    }
        
    protected override bool CanExecute()
    {
        var toys = ContextToys;

        // An empty context is rejected first, because the All check below would be true for it.
        if (!toys.Any())
        {
            return false;
        }

        var dwgCallouts = toys.All(toy => toy is DrawingCallout);
        
        if (!dwgCallouts)
        {
            return false;
        }    
            
        // Cached for OnExecute, so the prompt works on the callouts seen by the latest CanExecute
        // call.
        _contextCallouts = toys.Cast<DrawingCallout>().ToList();

        // Check if any specific command executor can execute this 
        if (!RepositionDrawingCalloutAnchorCommand.CanExecute(_contextCallouts))
        {
            return false;
        }

        // Beyond the lock check, the callouts must share target options and one graphical view to
        // be moved together.
        return RepositionDrawingCalloutAnchorCommand.CanCalloutsBeRepositionedTogether(Facade, _contextCallouts);
    }

    public override string MenuTitle => Strings.RepositionAnchor;
}
