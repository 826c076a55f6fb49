using System;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This inserter places a Data Field in a building's DataFieldsToy if it exists, otherwise puts a new DataFieldsToy 
    /// into the building first, and then places the Data Field in it
    /// </summary>
    public class AddDataFieldCommand : CommandWithToyResult<DataFieldsToy>
    {
        private DataFieldsToy _fieldsToy;

        public override Exception CanExecuteException => null;

		public override string Description
		{
			get => CommandStrings.AddDataField;
			set { }
		}
	    
        /// <summary>
        /// Place the new field in an existing DataFieldsToy, or otherwise create a DataFieldsToy to contain it.
        /// </summary>
		/// <param name="facade">The facade</param>
		/// <param name="newField">field to add after DataFields is set</param>
		/// <param name="canUndo">Flag to control the undo capability for this command: 
		/// The ResultsPanelControl uses the canUndo flag to treat the command for Undo/Redo feedback, but other commands often use this as
		/// a nested command in their Redo() methods to recreate the initial state of the scene</param>
        public AddDataFieldCommand(IFacade facade, DataFieldToy newField, bool canUndo = true) : base(facade)
        {
            FieldToAdd = newField;
            Undoable = canUndo;
        }

		/// <summary>
		/// Field to add after DataFields is set
		/// </summary>
		public DataFieldToy FieldToAdd { get; set; }

		public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Only the first DataFieldsToy under the data node is reused; any others are ignored.
            var dataFieldCubby = Facade.Building.DataNode.GetDescendentToysOfType<DataFieldsToy>().FirstOrDefault();
            if (dataFieldCubby == null)
            {
                _fieldsToy = new DataFieldsToy();
                var newDataFieldsCubby = Facade.Building.AddToy(Facade.Building.DataNode, CommandStrings.DataFields, _fieldsToy);
				// The container is added to undo only when this command creates it, so undo leaves
				// an existing container in place.
				AddToUndo(newDataFieldsCubby, cancelToken);
            }
            else
            {
                _fieldsToy = dataFieldCubby;
            }
	        // FieldToAdd must not be null; its Name becomes the cubby name.
	        AddToUndo(Building.AddToy(_fieldsToy, FieldToAdd.Name, FieldToAdd), cancelToken);
			// make sure the data fields toy is always updated after a new field is set is added to it.
			Building.ComputeEngine.MarkDirty(_fieldsToy);
			RequestDirtSweep();
        }

        protected override bool Undoable { get; }
    }
}
