/*
 * Puts an automatically added mesh on the undo stack so that undoing removes it and redoing brings
 * it back. Do is empty because the mesh is already present. All the work goes through a
 * DeleteCommand built in the constructor over the added mesh cubbies. Undo and Redo drive that
 * delete command in mirror image: undoing this command deletes the meshes, and redoing it undoes
 * the delete.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using GARSALIA.Meshing;
using GARSALIA.Meshing.Reshaper;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This command will be added to the command stack by the UI if a mesh is automatically added to the instrument.
    /// </summary>
    public class MeshAutoAddedCommand : CommandBase
    {
        private readonly DeleteCommand _deleteCommand;
        /// <summary>
        /// False until the first Undo, which runs the delete through DoNestedCommand. Later Undos
        /// replay the same delete with its Redo instead.
        /// </summary>
        private bool _alreadyDone = false;

        public override string Description
        {
            get => CommandStrings.MeshMeasurement;
            set { }
        }

        public override Exception CanExecuteException => null;

        public MeshAutoAddedCommand(IFacade facade, IEnumerable<Cubby> addedMeshCubbies) : base(facade)
        {
            _deleteCommand = new DeleteCommand(facade, addedMeshCubbies, DeletionMode.Default);
        }

        public override void Do(CancellationToken cancelToken = default)
        {
        }

        public override void Undo()
        {
            if (_alreadyDone)
            {
                _deleteCommand.Redo();
                return;
            }
            _alreadyDone = true;
            DoNestedCommand(_deleteCommand, CancellationToken.None);
        }

        public override void Redo()
        {
            _deleteCommand.Undo();
            RequestDirtSweep();
        }
    }
}
