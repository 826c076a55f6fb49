/*
 * Makes a frame toy the working frame of the building's converter, with undo. Do records the
 * current working frame and stops when the new frame is null or already active. SetWorkingFrame
 * sweeps before reading validity and refuses invalid frames.
 */
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;

namespace UI.BusinessLogic.Commands
{
    public class SetWorkingFrameCommand : CommandBase
    {
        private FrameToy _oldFrameToy;
        public override Exception CanExecuteException => null;
        public FrameToy NewWorkingFrameToy { get; }
        public override string Description { get; set; } = Strings.Make_Active_Frame;
        
        public SetWorkingFrameCommand(IFacade facade, FrameToy newFrameNewWorkingFrameToy) : base(facade)
        {
            NewWorkingFrameToy = newFrameNewWorkingFrameToy;
        }

        /// <summary>
        /// Example: a null new frame leaves _oldFrameToy null, so the command is not undoable; the
        /// same holds when the frame is already active.
        /// </summary>
        protected override bool Undoable => _oldFrameToy != null && _oldFrameToy != NewWorkingFrameToy;

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (NewWorkingFrameToy == null)
                return;
            _oldFrameToy = Building.Converter.WorkingFrameToy;
            if (_oldFrameToy == NewWorkingFrameToy)
                return;

            SetWorkingFrame(NewWorkingFrameToy);
        }

        public override void Undo()
        {
            // Undo goes through the same validity check, so restoring a frame that has since
            // become invalid throws.
            SetWorkingFrame(_oldFrameToy);
        }

        private void SetWorkingFrame(FrameToy newFrameToy)
        {
            if (!(newFrameToy is WorldFrameToy))
            {
                // The sweep runs before Valid is read, so the frame's computed state is current;
                // the world frame skips both the sweep and the check.
                Facade.DemandSweep(default);
                if (!newFrameToy.Valid)
                {
                    throw new CommandFailureException(CommandStrings.InvalidFramesCannotBeActivated);
                }
            }

            Facade.Building.Converter.WorkingFrameToy = newFrameToy;
        }
    }
}
