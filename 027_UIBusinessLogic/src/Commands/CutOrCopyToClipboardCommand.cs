/*
 * Puts cubbies on the facade's clipboard bucket for cut and copy. The shared base snapshots the
 * clipboard's contents and its FromCut flag in Do, then writes the new cubbies with the subclass's
 * IsCut value. Undo writes the snapshot back and Redo writes the new cubbies again. The copy
 * subclass reports itself as not undoable, while the cut subclass does not override Undoable.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public abstract class CutOrCopyToClipboardCommandBase : CommandBase
   {
      private ICollection<Cubby> _previousClipboardContents;
      private bool _previousFromCutSetting;
      private readonly ICollection<Cubby> _cubbiesToCutOrCopyToClipboard;

      protected abstract bool IsCut { get; }

      public override Exception CanExecuteException => null;

      protected CutOrCopyToClipboardCommandBase(UI.Interfaces.Data.IFacade facade, ICollection<Cubby> cubbiesToCutOrCopyToClipboard)
         : base(facade)
      {
         _cubbiesToCutOrCopyToClipboard = cubbiesToCutOrCopyToClipboard;
      }

      public override void Do(CancellationToken cancelToken = default)
      {
         // The snapshot is taken before SetContent overwrites the clipboard; Undo needs both the
         // contents and the flag.
         _previousClipboardContents = Facade.ClipboardBucket.Contents.MakeCopy();
         _previousFromCutSetting = Facade.ClipboardBucket.FromCut;
         Facade.ClipboardBucket.SetContent(_cubbiesToCutOrCopyToClipboard, IsCut);
      }

      public override void Undo()
      {
         Facade.ClipboardBucket.SetContent(_previousClipboardContents, _previousFromCutSetting);
      }

      public override void Redo()
      {
         Facade.ClipboardBucket.SetContent(_cubbiesToCutOrCopyToClipboard, IsCut);
      }
   }

   public class CopyToClipboardCommand : CutOrCopyToClipboardCommandBase
   {
      public override string Description { get; set; } = Strings.Copy;

      public CopyToClipboardCommand(UI.Interfaces.Data.IFacade facade, ICollection<Cubby> cubbiesToCopyToClipboard)
         : base(facade, cubbiesToCopyToClipboard)
      {
      }

      protected override bool Undoable => false;

      /// <summary>
      /// Never assigned, so it is always false and copied content is flagged as not coming from a
      /// cut.
      /// </summary>
      protected override bool IsCut { get; }
   }

   public class CutToClipboardCommand : CutOrCopyToClipboardCommandBase
   {
      protected override bool IsCut { get; } = true;

      public override string Description { get; set; } = Strings.Cut;

      public CutToClipboardCommand(UI.Interfaces.Data.IFacade facade, List<Cubby> cubbiesToCutToClipboard)
         : base(facade, cubbiesToCutToClipboard)
      {
      }
   }
}
