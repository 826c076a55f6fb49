/*
 * Shows every criteria window toy view model among the context toy view models, by executing each
 * one's show-window command with the view model as its parameter. Other toy types in the context
 * are ignored.
 */
using System.Linq;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

public class ShowCriteriaWindowUserAction : UserAction
{
    public override string IconResource { get; } = "CriteriaWindowIcon";

    public ShowCriteriaWindowUserAction(IFacade facade) : base(facade)
    {
    }

    protected override async Task OnExecute()
    {
        // ToList takes a snapshot of the list before any window command runs.
        var criteriaWindowVms = ContextToyViewModels.OfType<CriteriaWindowToyViewModel>().ToList();
        foreach (var criteriaWindowVm in criteriaWindowVms)
        {
            criteriaWindowVm.ShowWindow.ExecuteCommand.Execute(criteriaWindowVm);
        }
    }

    public override string MenuTitle => CommandStrings.Show_Criteria_Window;

    public override int Priority => 950;

    protected override bool IsSupportedInSpcSampleContext => true;
}
