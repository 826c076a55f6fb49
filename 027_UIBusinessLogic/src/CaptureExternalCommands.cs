/*
 * Starts capturing commands through an OperationGrouper as soon as it is constructed; Off stops
 * the capture and returns the commands collected since then.
 */
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic
{
    public class CaptureExternalCommands
    {
        private bool _capturingCmds;
        private OperationGrouper _operationGrouper;

        public CaptureExternalCommands(IFacade facade)
        {
            On(facade);
        }

        private void On(IFacade facade)
        {
            // The constructor is the only caller, so this flag is always false when this check
            // runs.
            if (_capturingCmds)
                return;

            _capturingCmds = true;
            _operationGrouper = OperationGrouper.CaptureAllCommands(facade);
        }

        public List<ICommandBase> Off()
        {
            // A second call to Off returns an empty list instead of ending the grouper again.
            if (!_capturingCmds)
                return new List<ICommandBase>();

            _capturingCmds = false;

            _operationGrouper.EndRuntime(out var capturedCmds);
            return capturedCmds;
        }
    }
}
