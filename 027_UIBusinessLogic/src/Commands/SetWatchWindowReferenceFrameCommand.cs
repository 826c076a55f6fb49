/*
 * Sets a watch window's reference frame and stores the prior frame so Undo can restore it. Both
 * directions notify the building of the update and request a dirt sweep.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using CommandStrings = UI.Localization.CommandStrings;

namespace UI.BusinessLogic.Commands
{
    public class SetWatchWindowReferenceFrameCommand : CommandBase
    {
        private readonly WatchWindowToy _toyToUpdate;
        private FrameToy _previousFrame;
        private readonly FrameToy _frameToSet;

        public override Exception CanExecuteException
        {
            get
            {
                // Only Do checks this; Undo restores the frame even on a locked window.
                if (!_toyToUpdate.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetWatchWindowReferenceFrameCommand(FrameToy frameToSet, WatchWindowToy wwToUpdate, IFacade facade)
            : base(facade)
        {
            _toyToUpdate = wwToUpdate;
            _frameToSet = frameToSet;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Captured before the change, since Undo has no other record of it.
            _previousFrame = _toyToUpdate.GetFrameOfReference();
            _toyToUpdate.SetFrameOfReference(_frameToSet);
            Building.OnToyUpdate(_toyToUpdate);
            RequestDirtSweep();
        }


        public override void Undo()
        {
            _toyToUpdate.SetFrameOfReference(_previousFrame);
            Building.OnToyUpdate(_toyToUpdate);
            RequestDirtSweep();
        }


        public override string Description { get => CommandStrings.Set_Watch_Window_Reference_Frame; set { } }
    }
}
