/*
 * Menu action for Cut (Ctrl+X), built on the copy action. CanExecute narrows the context cubbies
 * to those that may be removed from their place and stores them in _cubbiesToCut. OnExecute runs a
 * CutToClipboardCommand on that list. The list is kept apart from the copy action's _toCopy, which
 * this override never fills.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class CutToClipboardUserAction : CopyToClipboardUserAction
   {
      private List<Cubby> _cubbiesToCut;

      public CutToClipboardUserAction(UI.Interfaces.Data.IFacade facade)
         : base(facade)
      {
      }

      protected override async Task OnExecute()
      {
         var cmd = new CutToClipboardCommand(Facade, _cubbiesToCut);
         await cmd.Run();
      }

      public override string MenuTitle => Strings.Cut;

      public override string IconResource => "CutIcon";

      public override string InputGestureText => "Ctrl+X";

      public override int Priority => 110;

      protected override bool IsSupportedInInspireViewer => true;

      protected override bool IsSupportedInSpcSampleContext => true;

      protected override bool CanExecute()
      {
         var cubbies = ContextCubbyViewModels.Where(cvm => !cvm.IsDescendentOf(Facade.ActivePlayList)).Select(cvm => cvm.Cubby);
         _cubbiesToCut = new List<Cubby>();
         foreach (Cubby cubby in cubbies)
         {
            // Input buckets and computable outputs are skipped instead of disabling the action, so
            // a mixed selection still cuts the remaining items.
            if (cubby.GetToy() is InputBucket) continue;
            if (cubby.IsOutputFromIComputable()) continue;  // can never remove outputs from their parent computables
            _cubbiesToCut.Add(cubby);
         }

         // if any of the cubbiesToCut is a locked toy (i.e., computable) not below a locked parent
         // we will return false for this command
         if (_cubbiesToCut.Any(c => c.GetToy()?.Locked == true && c.AmIFirstHolderOfToy()))
         {
            // The list is cleared as well as returning false, so it keeps nothing from the
            // rejected selection.
            _cubbiesToCut.Clear();
            return false;
         }
         return _cubbiesToCut.Any();
      }
   }
}
