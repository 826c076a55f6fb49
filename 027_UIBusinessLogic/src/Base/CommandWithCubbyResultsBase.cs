using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Base
{
    /// <summary>
    /// This version of CommandBase is dedicated to commands that create any cubbies. Several advantages occur:
    /// 
    /// 1. Undo will automatically handle the cubby creations.
    /// 
    /// 2. The implementor can refer to the cubby that it created using direct references.
    /// 
    /// 3. Other commands may be dependent on the contents on the class and a cast of the
    /// abstract command base could project it into a caller-friendly and more convenient polymorphic form for access
    /// to the cubbies.
    ///
    /// </summary>
    public abstract class CommandWithCubbyResultsBase : CommandBase
    {
        private NestedCommandsUndoRedoHelper _nestedCommandsUndoRedoHelper;
        private readonly List<Cubby> _newCubbiesCreated = new List<Cubby>();

        protected CommandWithCubbyResultsBase(IFacade facade) : base(facade)
        {
            NewCubbiesCreated = new ReadOnlyCollection<Cubby>(_newCubbiesCreated);
        }

        /// <summary>
        /// Adds one or more new things to the Undo and the NewCubbiesCreated.
        /// </summary>
        /// <param name="cub"></param>
        /// <param name="cancelToken"></param>
        /// <param name="deletionMode"></param>
        protected void AddToUndo(Cubby cub, CancellationToken cancelToken, DeletionMode deletionMode = DeletionMode.Default)
        {
            if (cub == null)
                return;

            // Wraps the single cubby as a sequence and uses the bulk overload.
            AddToUndo(cub.Yield(), cancelToken, deletionMode);
        }

        protected void AddToUndo(IEnumerable<Cubby> cubs, CancellationToken cancelToken, DeletionMode deletionMode = DeletionMode.Default)
        {
            // Cubbies already tracked are dropped, so each one is registered for deletion only
            // once.
            var cubbiesInScope = cubs.Except(_newCubbiesCreated).ToList();
            
            if (!cubbiesInScope.Any())
                return;
            
            var delete = new DeleteCommand(this.Facade, cubbiesInScope, deletionMode);
            bool done = false;

            // Undoing a creation means deleting. The first undo runs Do on the delete command,
            // later undos run its Redo, and redoing the creation undoes the delete.
            _nestedCommands.Add(
                new GenericCommand(Facade)
                {
                    OnDo = async () => { },
                    OnUndo = async () =>
                    {
                        if (done)
                            delete.Redo();
                        else
                            delete.Do(cancelToken);

                        done = true;
                    },
                    OnRedo = async () =>
                    {
                        delete.Undo();
                    }
                });

            _newCubbiesCreated.AddRange(cubbiesInScope);
        }

        public Cubby FirstNewCubbyCreated => NewCubbiesCreated.FirstOrDefault();
    
        public ReadOnlyCollection<Cubby> NewCubbiesCreated { get; }

        /// <summary>
        /// Undo is possible only if something was created or nested.
        /// </summary>
        protected override bool Undoable => NewCubbiesCreated.Count > 0 || _nestedCommands.Count > 0;

        public override void Undo()
        {
            if (_nestedCommandsUndoRedoHelper == null)
            {
                // Built on the first undo from the nested commands recorded so far; commands added
                // later are not included.
                _nestedCommandsUndoRedoHelper = new NestedCommandsUndoRedoHelper(_nestedCommands, RequestDirtSweep);
            }

            _nestedCommandsUndoRedoHelper.Undo();
        }

        public override void Redo()
        {
            // Needs a prior Undo, because the helper is created there.
            _nestedCommandsUndoRedoHelper.Redo();
        }

        /// <summary>
        /// Collects the results of the supplied command and merges them with our own
        /// </summary>
        protected override TType DoNestedCommand<TType>(TType cmd, CancellationToken cancelToken)
        {
        
            var newCmd = base.DoNestedCommand(cmd, cancelToken);

            if (cmd is CommandWithCubbyResultsBase cubbyCmd)
            {
                // Merges the child's cubbies into this command's list, skipping any already
                // tracked.
                _newCubbiesCreated.AddRange(cubbyCmd.NewCubbiesCreated.Except(_newCubbiesCreated));
            }

            return newCmd;
        }

        public IEnumerable<Cubby> CreatedCubbies => _newCubbiesCreated;
    }
}
