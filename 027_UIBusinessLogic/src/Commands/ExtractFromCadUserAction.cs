/*
 * Opens the extract-features-from-CAD view model when the action runs. The action subscribes to
 * CadExistenceInFacade and uses the localized Extract_Features_from_CAD title and tooltip.
 */
using GARSALIA.GraphicsPanes;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.Base;
using CommandStrings = UI.Localization.CommandStrings;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands;

public class ExtractFromCadUserAction : SubscribingUserAction
{
    public override string IconResource => "ExtractFromCadIcon";
    public ExtractFromCadUserAction(IFacade facade) : base(facade) { }

    protected override Subscriptions Subscription => Subscriptions.CadExistenceInFacade;

    protected override async Task OnExecute()
    {
        var vm = new ExtractFeaturesFromCadViewModel(Facade);
        // The view model is shown through ShowAndForget, and no reference to it is kept here.
        vm.ShowAndForget();
    }

    public override string MenuTitle => CommandStrings.Extract_Features_from_CAD;
    public override string Tooltip => Localization.TooltipStrings.ExtractFromCadTooltip;
}
