/*
 * Enabled only while the UI context is a cross-section cut toy view model. Executing starts a
 * one-step prompt that extracts a nominal with points from the cut spline in the active graphics
 * view. The menu title and the tooltip are the same string.
 */
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class ExtractFeaturesFromCrossSectionUsingPointsUserAction : UserAction
{
    public ExtractFeaturesFromCrossSectionUsingPointsUserAction(IFacade facade) : base(facade)
    {
    }

    public override string MenuTitle => TooltipStrings.ExtractFeaturesWithPointsFromCrossSectionCutTooltip;

    public override string IconResource => "ExtractCrossSectionFeaturesFromPointsIcon";

    public override string Tooltip => TooltipStrings.ExtractFeaturesWithPointsFromCrossSectionCutTooltip;

    protected override bool CanExecute()
    {
        return Facade.UIContext is CrossSectionCutToyViewModel;
    }

    protected override async Task OnExecute()
    {
        var graphicsPaneVm = Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics();
        // If no active view has graphics, the step gets null for the graphics pane view model.
        var createNewConstructionFromCutSplineStep = new ExtractNominalWithPointsFromCutSplineStep(Facade, graphicsPaneVm?.GetGraphicsPaneViewModel);
        Facade.PromptingManager.BeginPrompt(
            new PromptWorkflow(Facade, [createNewConstructionFromCutSplineStep],
                               () => CommandStrings.Extract_CrossSection_Features, null));
    }  
}
