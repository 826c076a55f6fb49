/*
 * Toggles whether a graphics pane draws normals. The user action reads the pane's current
 * DrawNormals and runs SetDrawDirectionsCommand with the opposite value. The command can't be
 * undone; it writes the flag and reports failure when the pane already had that value.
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
    public class ToggleDrawDirectionUserAction : UserAction, IMenuUserAction
    {
        private readonly IGraphicsPaneViewModel _paneVm;

        public ToggleDrawDirectionUserAction(IFacade facade, IGraphicsPaneViewModel paneVm) : base(facade) => _paneVm = paneVm;

        protected override async Task OnExecute()
        {
            // The target state is fixed when the command is built, so if DrawNormals flips before
            // Run the command becomes a no-op.
            var cmd = new SetDrawDirectionsCommand(Facade, !_paneVm.DrawNormals, _paneVm);
            await cmd.Run();
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        public override string MenuTitle => Localization.Strings.ShowDirections;

        public override string InputGestureText => "Shift+N";

        public override int Priority => 230;
    }

    public class SetDrawDirectionsCommand : CommandBase
    {
        private readonly bool _newState;
        private readonly IGraphicsPaneViewModel _paneVm;

        public override Exception CanExecuteException => null;

        public SetDrawDirectionsCommand(IFacade facade, bool newState, IGraphicsPaneViewModel paneVm) : base(facade)
        {
            _newState = newState;
            _paneVm = paneVm;
        }

        protected override bool Undoable => false;

        public override string Description
        {
            // The description names the requested state, not the outcome, so it reads the same
            // whether or not anything changed.
            get { return _newState ? CommandStrings.ShowNormalsText : CommandStrings.HideNormalsText; }
            set
            {
#pragma warning disable S1186 // Methods should not be empty
#pragma warning restore S1186 // Methods should not be empty
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (!SetDrawNormals(_newState))
            {
                // LastResult is only lowered here, never set true, so a successful toggle leaves
                // whatever value the base command holds.
                LastResult = false;
            }
        }

        private bool SetDrawNormals(bool newState)
        {
            if (newState == _paneVm.DrawNormals)
            {
                return false;
            }

            _paneVm.DrawNormals = newState;
            return true;
        }
    }
}
