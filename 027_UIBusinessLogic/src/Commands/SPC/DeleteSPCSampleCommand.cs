/*
 * Deletes a list of SPC sample nodes by deleting each node's first holder cubby through a nested
 * DeleteCommand in DeleteAll mode. When the active SPC node is in the list, Do first switches the
 * context to the control node through a nested ChangeSPCContextCommand. Do, Undo and Redo each end
 * by refreshing the SPC manager.
 */
using GARSALIA.Data.Metrology;
using System.Threading;
using System;
using UI.BusinessLogic.Base;
using System.Collections.Generic;
using UI.Interfaces;
using GARSALIA.Data.Framework;
using System.Linq;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.SPC
{
    public class DeleteSPCSampleCommand : CommandWithCubbyResultsBase
    {
        public override Exception CanExecuteException { get { return null; } }
        private List<SPCSampleNode> _nodesToDelete;
        private ContextNode _previousActiveNode;

        public DeleteSPCSampleCommand(IFacade facade, List<SPCSampleNode> nodesToDelete) : base(facade)
        {
            _nodesToDelete = nodesToDelete;
        }

        public List<SPCSampleNode> NodesToDelete => _nodesToDelete;

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            _previousActiveNode = Facade.SPCManager.ActiveNode;
            // The active node has to change before it is deleted, so the context switch runs
            // before the delete.
            if (_nodesToDelete.Contains(Facade.SPCManager.ActiveNode)) // Must change active node before deleting node
                DoNestedCommand(new ChangeSPCContextCommand(Facade, Facade.SPCManager.ControlNode), cancelToken);
            // The holder cubbies of the nodes are deleted, not the node toys themselves.
            DeleteCommand deleteCmd = new DeleteCommand(Facade, _nodesToDelete.Select(n => n.GetFirstHolderOfMe()), DeletionMode.DeleteAll);
            DoNestedCommand(deleteCmd, cancelToken);

            // Just in case
            Facade.SPCManager.ProcessorRefresh();
        }

        public override void Undo()
        {
            base.Undo();
            Facade.SPCManager.ProcessorRefresh();
        }

        public override void Redo()
        {
            // The refresh follows the base redo so the SPC manager shows the deletion again.
            base.Redo();
            Facade.SPCManager.ProcessorRefresh();
        }

        public override string Description
        {
            get { return Strings.Remove_SPC_Sample; }
            set { }
        }
    }
}
