/*
 * Starts a prompt workflow that creates and shows a criteria window. An instrument step may come
 * first, then the creation step, and both share one instrument holder.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class AddCriteriaWindowUserAction : UserAction
{
    public AddCriteriaWindowUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        var instrumentHolder = new ToyHolder<Instrument>();
        var stepList = new List<IPromptStep>();

        // Called before the creation step is added, so any step it adds comes first in the list.
        // Both steps get the same holder, which is how the chosen instrument reaches the creation
        // step.
        SelectInstrumentCustomCommandStep.AutoPickInstrumentIfApplicable(Facade, instrumentHolder, stepList);
        stepList.Add(new CreateAndShowCriteriaWindowStep(Facade, instrumentHolder));
        var workflow = new PromptWorkflow(Facade, stepList,
            () => PropertyStrings.Add_Criteria_Window, null);

        Facade.PromptingManager.BeginPrompt(workflow);
    }

    public override string MenuTitle => PropertyStrings.Add_Criteria_Window;

    public override string IconResource => "CriteriaWindowIcon";

    public override string Tooltip => TooltipStrings.CreateCriteriaWindowTooltip;
}
