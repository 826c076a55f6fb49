/*
 * Enabled only while the UI context is a cross-section cut toy view model. Executing starts a
 * one-step prompt that creates a new construction from the cut spline in the active graphics view.
 * The menu title reuses the tooltip string.
 */
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class ExtractFeaturesFromCrossSectionUserAction : UserAction
{
    public ExtractFeaturesFromCrossSectionUserAction(IFacade facade) : base(facade)
    {
    }

    public override string MenuTitle => TooltipStrings.ExtractFeaturesFromCrossSectionCutTooltip;

    public override string IconResource => "ExtractFeatureFromCrossSectionIcon";

    public override string Tooltip => TooltipStrings.ExtractFeaturesFromCrossSectionCutTooltip;

    protected override bool CanExecute()
    {
        return Facade.UIContext is CrossSectionCutToyViewModel;
    }

    protected override async Task OnExecute()
    {
        var graphicsPaneVm = Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics();
        // When no active view has graphics, graphicsPaneVm is null, and the step receives null in
        // place of the pane view model.
        var createNewConstructionFromCutSplineStep = new CreateNewConstructionFromCutSplineStep(Facade, graphicsPaneVm?.GetGraphicsPaneViewModel);
        Facade.PromptingManager.BeginPrompt(
            new PromptWorkflow(Facade, [createNewConstructionFromCutSplineStep],
                               () => CommandStrings.Extract_CrossSection_Features, null));
    }
}
