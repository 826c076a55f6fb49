/*
 * Clears the clipboard as an undoable command that is started from a menu action. The action
 * builds a ClearClipboardCommand and runs it. The command snapshots the clipboard contents and its
 * cut flag before clearing, so Undo can put both back and Redo clears again.
 */
using GARSALIA.Data.Framework;
using System;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using System.Threading.Tasks;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ClearClipboardUserAction : UserAction, IMenuUserAction
    {
        public ClearClipboardUserAction(IFacade facade) : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            var cmd = new ClearClipboardCommand(Facade);
            await cmd.Run();
        }

        protected override bool IsSupportedInInspireViewer => true;

        protected override bool IsSupportedInSpcSampleContext => true;

        /// <summary>
        /// The menu entry is enabled only while the clipboard holds data.
        /// </summary>
        protected override bool CanExecute()
        {
            return Facade.ClipboardBucket.HasData;
        }

        public override string MenuTitle => Strings.Clear_Clipboard;
    }

    public class ClearClipboardCommand : CommandBase
    {
        private IList<Cubby> _oldClipboardContents;
        private bool _oldFromCutSetting;

        public override Exception CanExecuteException => null;
        public override string Description { get; set; } = Strings.Clear_Clipboard;

        public ClearClipboardCommand(IFacade facade) : base(facade)
        {
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            //get rid of the clipboard contents.
            _oldClipboardContents = Facade.ClipboardBucket.Contents.MakeCopy();
            // The cut flag is saved along with the contents because Undo restores both together
            // through SetContent.
            _oldFromCutSetting = Facade.ClipboardBucket.FromCut;
            Facade.ClipboardBucket.ClearClipboard();
        }

        public override void Undo()
        {
            Facade.ClipboardBucket.SetContent(_oldClipboardContents, _oldFromCutSetting);
        }

        /// <summary>
        /// This clears without taking a new snapshot, so an Undo after Redo still restores the
        /// contents saved by the first Do.
        /// </summary>
        public override void Redo()
        {
            Facade.ClipboardBucket.ClearClipboard();
        }
    }
}
