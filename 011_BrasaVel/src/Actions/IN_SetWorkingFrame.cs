/*
 * Wraps SetWorkingFrameCommand for scripts and converts between a frame path string and the
 * command in both directions. OnGetCommandFromThis resolves DataItem to a cubby and builds the
 * command only when that cubby is not the root and holds a FrameToy; otherwise it fails.
 * OnSetThisFromCommand records an existing command's frame as a path, and HarvestResults wraps
 * that frame in an IN_Frame output.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Set Working Frame.")]
    public class IN_SetWorkingFrame : ScriptingCommandWithFacade<SetWorkingFrameCommand>
    {
        [Input("The new working frame.", 0, false)]
        public string DataItem { get; set; }

        [Output("New working frame object.")]
        public IN_Frame NewWorkingFrame { get; private set; }

        public IN_SetWorkingFrame()
        {
        }

        public IN_SetWorkingFrame(string dataItem)
        {            
            DataItem = dataItem;
        }

        protected override void OnSetThisFromCommand(SetWorkingFrameCommand cmd)
        {
            DataItem = cmd.NewWorkingFrameToy.GetPath();
        }

        protected override void HarvestResults()
        {
            // Without a command there is nothing to report, so NewWorkingFrame stays unset.
            if (_command is null)
            {
                return;
            }
            NewWorkingFrame = new IN_Frame(_command.Facade, _command.NewWorkingFrameToy.GetPath());
        }

        protected override SetWorkingFrameCommand OnGetCommandFromThis()
        {
            var dataItemCubby = FindCubby(DataItem);
            // The root cubby passes the null check but is rejected explicitly. Every other
            // failure, including a cubby whose toy is not a FrameToy, reaches the exception below.
            if (dataItemCubby is not null && dataItemCubby is not GARSALIA.Data.Framework.RootCubby)
            {

                if (dataItemCubby.GetToy() is FrameToy frameToy)
                {
                    return new SetWorkingFrameCommand(CurrentFacade, frameToy);
                }
            }
            throw new ScriptCommandException("Invalid frame object \"" + DataItem + "\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
    }
}
