/*
 * Offers a Make Active context action that sets a single selected alignment active by running
 * SetAlignmentActiveCommand.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands.UserActions;
using UI.Localization;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands.AlignmentUserActions
{
  internal class MakeAlignmentActiveUserAction : UserAction
  {
    /// <summary>
    /// Always adds an instance and ignores the view-model and toy lists; whether the action applies
    /// is decided by CanExecute.
    /// </summary>
    public static new void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> ___)
    {
      actionList.Add(new MakeAlignmentActiveUserAction { Facade = facade });
    }
    public override string MenuTitle => PropertyStrings.Make_Active;
    public override string IconResource => "AlignmentIcon";

    protected override bool CanExecute()
    {
      // Requires exactly one context toy that is an Alignment, and, if it is locked, no active SPC
      // control node; for example, a locked alignment while a control node is active is refused.
      return ContextToys.Count == 1 && ContextToys[0] is Alignment && (ContextToys[0].Locked == false || !Facade.SPCManager.ControlNodeIsActive);
    }

    protected override async Task OnExecute()
    {
      var cmd = new SetAlignmentActiveCommand(Facade, (Alignment) ContextToys[0], true);
      await cmd.Run();
    }

    protected override bool IsSupportedInInspireViewer => true;
    protected override bool IsSupportedInSpcSampleContext => true;
    public override int Priority => 20;
  }
}
