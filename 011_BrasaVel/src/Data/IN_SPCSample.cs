/*
 * Lets scripts find an SPC sample node by name, check whether it is the active node, activate it,
 * rename it and set its serial number. The constructors resolve the node once and keep it in
 * _sampleNode for every later call. The name "control" in any casing selects the manager's control
 * node; any other name selects the first node whose name matches exactly. Renames go through a
 * synchronous command followed by a processor refresh, while the serial number is written straight
 * to the node.
 */
using System.Collections.Generic;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using System.Linq;

namespace BrasaVel.Data
{
    /// <summary>
    /// SPC node object.
    /// </summary>
    [ExposeToScripting("SPC Sample node object.")]
    public class IN_SPCSample : IN_Data
    {
        #region Members

        /// <summary>
        /// Null when no node matched the name given at construction; the three scriptable methods
        /// check for this and raise a failure.
        /// </summary>
        private ContextNode _sampleNode;
        private string _nodeName = string.Empty;

        #endregion Members

        #region Constructors

        public IN_SPCSample()
            : base()
        {
        }

        public IN_SPCSample(IFacade facade, string sampleName)
            : base()
        {
            this.SetTargetNode(facade, sampleName);
        }

        public IN_SPCSample(string sampleName)
        {
            if (sampleName.ToLower().Equals("control"))
            {
                _sampleNode = CurrentFacade.SPCManager.ControlNode;
            }
            else
            {
                this.SetTargetNode(CurrentFacade, sampleName);
            }
        }

        public IN_SPCSample(string sampleName, string unitTestId)
        {
            _nodeName = sampleName;
            // The unit-test id is set and Initialize runs before any use of CurrentFacade, so the
            // lookup below happens after both.
            CurrentUnitTestId = unitTestId;

            Initialize();

            if (sampleName.ToLower().Equals("control"))
            {
                _sampleNode = CurrentFacade.SPCManager.ControlNode;
            }
            else
            {
                this.SetTargetNode(CurrentFacade, _nodeName);
            }
        }

        #endregion Constructors

        #region Set Target SPC

        /// <summary>
        /// Sets the target SPC node to use.
        /// </summary>
        /// <param name="facade">Facade.</param>
        /// <param name="nodeName">Sample node name.</param>
        private void SetTargetNode(IFacade facade, string nodeName)
        {
            List<ContextNode> contextNodes = facade.SPCManager.GetSPCNodes(false);
            // The comparison is exact and case-sensitive. With duplicate names the first node in
            // the manager's list wins, and with no match the field becomes null.
            _sampleNode = contextNodes.FirstOrDefault(n => n.Name.Equals(nodeName));
        }

        #endregion Set Target SPC

        #region Output properties

        [Output("The name of this item.")]
        public override string Name
        {
            get
            {
                return _sampleNode.Name;
            }

            set
            {
                SetName(value);
            }
        }

        [Output("Is SPC Sample active?")]
        public bool IsActive
        {
            get
            {
                // Compares by reference, so this is only true when the manager's active node is
                // this very object.
                return CurrentFacade.SPCManager.ActiveNode == _sampleNode;
            }
        }

        #endregion Output properties

        #region Methods
        
        /// <summary>
        /// Sets this SPC sample node as Active.
        /// </summary>
        [ScriptableMethod("Set sample node as Active.")]
        public void SetActive()
        {
            if (_sampleNode == null)
            {
                throw new ScriptCommandException("SPC Sample Node not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            CurrentFacade.SPCManager.ActivateSPCNode(_sampleNode);
        }

        
        /// <summary>
        /// Sets SPC sample node name.
        /// </summary>
        [ScriptableMethod("Set sample node name.")]
        public void SetName(string newNodeName)
        {
            // The reserved-name check runs first, so "Control" in any casing is rejected before
            // the node is even looked at.
            if (newNodeName.ToLower().Equals("control"))
            {
                throw new ScriptCommandException("Cannot name a sample the same as Control node.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            if (_sampleNode == null)
            {
                throw new ScriptCommandException("SPC Sample Node not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            if (_sampleNode is SPCControlNode)
            {
                throw new ScriptCommandException("Cannot rename Control node.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Renaming to the current name does nothing: no command runs and the processor is not
            // refreshed.
            if (!_sampleNode.Name.Equals(newNodeName))
            {
                UI.BusinessLogic.Commands.RenameToyCommand renameCommand = new UI.BusinessLogic.Commands.RenameToyCommand(CurrentFacade, (SPCSampleNode)_sampleNode, newNodeName, true, true, true);
                this.RunSync(renameCommand);
                // Runs only after the rename command has completed.
                CurrentFacade.SPCManager.ProcessorRefresh();
            }
        }

        /// <summary>
        /// Sets SPC sample node serial number.
        /// </summary>
        [ScriptableMethod("Set sample node serial number.")]
        public void SetSerialNumber(string newNodeSerial)
        {
            if (_sampleNode == null)
            {
                throw new ScriptCommandException("SPC Sample Node not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // The cast requires an SPCSampleNode and throws InvalidCastException for any other
            // node type; the value is assigned directly, not through a command.
            var node = (SPCSampleNode)_sampleNode;
            if (!node.SampleSerialNumber.Equals(newNodeSerial))
            {
                node.SampleSerialNumber = newNodeSerial;
            }
        }
        #endregion Methods
    }
}
