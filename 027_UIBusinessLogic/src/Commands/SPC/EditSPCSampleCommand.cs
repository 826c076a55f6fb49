/*
 * Renames an SPC sample node and changes its serial number as one undoable step. Do renames the
 * node through a nested RenameToyCommand, records the old serial and writes the new one. Undo
 * undoes the rename directly and restores the recorded serial. Both paths refresh the SPC manager,
 * and also the tree and play toys when the edited sample is the active node.
 */
using GARSALIA.Data.Metrology;
using System.Threading;
using System;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using GARSALIA.Data.Framework;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.SPC
{
    public class EditSPCSampleCommand : CommandBase
    {
        public override Exception CanExecuteException { get { return null; } }
        private string _newSampleName;
        private string _newSampleSerial;
        private string _previousSampleSerial;
        private SPCSampleNode _sampleNode;
        /// <summary>
        /// The rename command is kept so Undo can undo it; Undo requires Do to have run first,
        /// because until then this field is null.
        /// </summary>
        private RenameToyCommand _renameCommand;

        public EditSPCSampleCommand(IFacade facade, SPCSampleNode sampleNode, string sampleName, string sampleSerial) : base(facade)
        {
            _newSampleName = sampleName;
            _newSampleSerial = sampleSerial;
            _sampleNode = sampleNode;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            _renameCommand = new RenameToyCommand(Facade, _sampleNode, _newSampleName, true, true, true);
            DoNestedCommand(_renameCommand, cancelToken);

            // Sample Serial
            _previousSampleSerial = _sampleNode.SampleSerialNumber;
            // The previous serial is read just before it is overwritten, so Undo restores the
            // value that was current when Do ran.
            _sampleNode.SampleSerialNumber = _newSampleSerial;
            Facade.SPCManager.ProcessorRefresh();
            UpdateTreeAndActionPanelIfNeeded();
        }

        public override void Undo()
        {
            // The rename is undone first and the serial restored second, which reverses the order
            // used in Do.
            _renameCommand.Undo();
            _sampleNode.SampleSerialNumber = _previousSampleSerial;
            Facade.SPCManager.ProcessorRefresh();
            UpdateTreeAndActionPanelIfNeeded();
        }

        /// <summary>
        /// If the sample being edited is the active node, this command could be changing values that will change the Tree.
        /// </summary>
        private void UpdateTreeAndActionPanelIfNeeded()
        {
            // Only the active node's edits change what the tree and action panel show, so other
            // samples skip those refreshes.
            if (Facade.SPCManager.ActiveNode == _sampleNode)
            {
                Facade.TreeViewModel.ProcessorRefresh();
                Facade.PlayToysManager.ProcessorRefresh();
            }
        }

        public override string Description
        {
            get { return Strings.Edit_SPC_Sample; }
            set { }
        }
    }
}
