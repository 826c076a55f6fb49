/*
 * Opens the caliper creation view model when run, without a prompt workflow.
 */
using GARSALIA.Data.Framework;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.UserActions
{
  public class AddCaliperUserAction : UserAction
  {
    public AddCaliperUserAction(IFacade facade) : base(facade){}

    protected override async Task OnExecute()
    {
      var viewModel = new AddCaliperViewModel(Facade);
      // The view model is shown and not tracked further; nothing here waits for its result.
      viewModel.ShowAndForget( );
    }
    public override string MenuTitle => XamlStrings.AddCaliperUserAction_MenuTitle_Create_Caliper;
    public override string IconResource => "CaliperIcon";
    public override string Tooltip => TooltipStrings.AddCaliperUserAction_Tooltip;
  }
}
