/*
 * Sets the make-vertex-cloud option on several mesh makers and deletes the toys the new value no
 * longer needs. Do records each maker's old value and writes the new value to all makers. It then
 * asks each maker, through OnCreateOptionsChanged(false, null), for toys to remove, and deletes
 * their holders in one nested DeleteCommand. Undo first undoes that delete, then restores each old
 * value and calls OnCreateOptionsChanged(true, ...) with a ToyRemover before notifying the
 * building.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;

using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class MakeVertexCloudCommand : CommandBase
    {
        public override Exception CanExecuteException
        {
            get
            {
                if (!_meshMakers.Any(t => t.Locked))
                {
                    return null;
                }
                else
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }
            }
        }

        public MakeVertexCloudCommand(IFacade facade, bool newValue, IEnumerable<MeshMaker> meshMaker) : base(facade)
        {
            _newValue = newValue;
            _meshMakers = meshMaker.ToList();
        }

        private void SetValue(MeshMaker meshMaker, bool newValue)
        {
            meshMaker.Settings.MakeVertexCloud = newValue;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Captured before any setter runs, so it holds the values Undo must return to.
            _previousValues = _meshMakers.ToDictionary(m => m, m => m.Settings.MakeVertexCloud);

            // Every maker holds the new value before the first OnCreateOptionsChanged call below.
            _meshMakers.ForEach(m => SetValue(m, _newValue));

            List<Toy> toysToDelete = [];

            foreach (MeshMaker meshMaker in _meshMakers)
            {
                SetValue(meshMaker, _newValue);

                // The false/null pair is the forward form; Undo passes true and a ToyRemover.
                toysToDelete.AddRange(meshMaker.OnCreateOptionsChanged(false, null));
            }

            if (toysToDelete.Any())
            {
                // Holders are deleted rather than the returned toys. _deleteCommand stays null
                // when nothing was returned, which Undo handles with the null-conditional call.
                _deleteCommand = new DeleteCommand(Facade, toysToDelete.Select(t => t.GetFirstHolderOfMe()), DeletionMode.DeleteAll);
                DoNestedCommand(_deleteCommand, cancelToken);
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Deleted holders come back before the settings are restored and the options are
            // re-evaluated.
            _deleteCommand?.Undo();

            foreach (var keyValue in _previousValues)
            {
                MeshMaker mesh = keyValue.Key;
                bool value = keyValue.Value;

                SetValue(mesh, value);
                mesh.OnCreateOptionsChanged(true, new ToyRemover(Building));
                Building.OnToyUpdate(mesh);
            }

            RequestDirtSweep();

            return;
        }

        public override string Description
        {
            get
            {
                return Strings.Make_Vertex_Cloud;
            }
            set
            {
            }
        }

        ICommandBase _deleteCommand;

        private readonly bool _newValue;
        private readonly List<MeshMaker> _meshMakers;
        private Dictionary<MeshMaker, bool> _previousValues;
    }
}
