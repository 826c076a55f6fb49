/*
 * Menu action for Copy (Ctrl+C). CanExecute picks the context cubbies that are not inside the
 * active play list and keeps them in _toCopy. OnExecute then runs a CopyToClipboardCommand on that
 * list, so CanExecute must run before OnExecute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class CopyToClipboardUserAction : UserAction, IMenuUserAction
   {
      private List<Cubby> _toCopy;

      public CopyToClipboardUserAction(UI.Interfaces.Data.IFacade facade)
         : base(facade)
      {
      }

      protected override async Task OnExecute()
      {
         var cmd = new CopyToClipboardCommand(Facade, _toCopy);
         await cmd.Run();
      }

      protected override bool IsSupportedInInspireViewer => true;

      protected override bool IsSupportedInSpcSampleContext => true;

      protected override bool CanExecute()
      {
         // Items under the active play list are left out; if every selected item is there, the
         // list is empty and the action is disabled.
         _toCopy = ContextCubbyViewModels.Where(cvm => !cvm.IsDescendentOf(Facade.ActivePlayList)).Select(cvm => cvm.Cubby).ToList();

         return _toCopy.Any();
      }

      #region IMenuUserAction Members

      public override string MenuTitle => Strings.Copy;

      public override string IconResource => "CopyIcon";

      public override string InputGestureText => "Ctrl+C";

      public override int Priority => 120;

      #endregion IMenuUserAction Members
   }
}
