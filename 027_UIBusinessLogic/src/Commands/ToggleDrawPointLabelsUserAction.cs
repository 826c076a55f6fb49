/*
 * Toggles whether a graphics pane draws point labels. The user action, bound to Ctrl+L, reads
 * DrawPointLabels and runs SetDrawPointLabelsCommand with the negated value. The command is not
 * undoable; it assigns the flag and marks LastResult false when nothing changed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ToggleDrawPointLabelsUserAction : UserAction, IMenuUserAction
    {
        private readonly IGraphicsPaneViewModel _paneVm;

        public ToggleDrawPointLabelsUserAction(IFacade facade, IGraphicsPaneViewModel paneVm) : base(facade) => _paneVm = paneVm;

        protected override async Task OnExecute()
        {
            // Negating the pane's current flag at execution time makes each invocation flip the
            // labels; for example, a current value of true yields a command that hides them.
            var cmd = new SetDrawPointLabelsCommand(Facade, !_paneVm.DrawPointLabels, _paneVm);
            await cmd.Run();
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        public override string MenuTitle => Localization.Strings.DrawPointLabelsMenuText;

        public override string InputGestureText => "Ctrl+L";

        public override int Priority => 230;
    }

    public class SetDrawPointLabelsCommand : CommandBase
    {
        private readonly bool _newState;
        private readonly IGraphicsPaneViewModel _paneVm;

        public override Exception CanExecuteException => null;

        public SetDrawPointLabelsCommand(IFacade facade, bool newState, IGraphicsPaneViewModel paneVm) : base(facade)
        {
            _newState = newState;
            _paneVm = paneVm;
        }

        protected override bool Undoable => false;

        public override string Description
        {
            get { return _newState ? CommandStrings.ShowPointLabelsText : CommandStrings.HidePointLabelsText; }
            set
            {
#pragma warning disable S1186 // Methods should not be empty
#pragma warning restore S1186 // Methods should not be empty
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (!DrawPointLabels(_newState))
            {
                // LastResult is only ever set false; on success the base command's value stands.
                LastResult = false;
            }
        }

        private bool DrawPointLabels(bool newState)
        {
            // Returning false when the requested state already matches avoids a redundant
            // assignment and lets Do report that the pane did not change.
            if (newState == _paneVm.DrawPointLabels)
            {
                return false;
            }

            _paneVm.DrawPointLabels = newState;
            return true;
        }
    }
}
