/*
 * Isolates the given cubbies' toys by running a nested ShowOnlyCommand. On the first isolation it
 * also registers an ExitIsolationCommand on the facade that holds every toy's earlier visibility
 * state. Do repeats the static check that IsolateToysUserAction uses, and when it fails the
 * command does nothing and is not undoable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class IsolateToysCommand : CommandBase
    {
        private ICommandBase _showOnlyCommand;
        private ICommandBase _isolationCmd;

        public List<Cubby> CubbiesToIsolate { get; }

        /// <summary>
        /// True while already in isolation mode, or when at least one given cubby's toy is not
        /// OnTop. An empty sequence outside isolation mode gives false.
        /// </summary>
        public static bool CanExecute(IFacade facade, IEnumerable<ICubbyViewModel> cubbyVms)
            => facade.InIsolationMode || cubbyVms.Any(cubVm => cubVm.ToyViewModel.VisibilityState != VisibilityState.OnTop);

        public override Exception? CanExecuteException
            => null;

        public IsolateToysCommand(IFacade facade, List<Cubby> cubbiesToIsolate) : base(facade)
        {
            CubbiesToIsolate = cubbiesToIsolate;
        }

        /// <summary>
        /// Do clears this when the check fails, so the Undoable override then reports false.
        /// </summary>
        private bool _undoable = true;

        protected override bool Undoable => _undoable;

        public override void Do(CancellationToken cancelToken = default)
        {
            var selectedViewModels =
                CubbiesToIsolate.Select(Facade.ViewModelManager.ViewModelForCubby);
            if (!CanExecute(Facade, selectedViewModels))
            {
                _undoable = false;
                return;
            }

            // The snapshot is taken before ShowOnlyCommand changes visibility. ToDictionary needs
            // each view model to yield a distinct toy.
            var visibilityStateLookup = Facade.ViewModelManager.AllToyViewModels.ToList()
                .ToDictionary(tvm => tvm.GetToy(), tvm => tvm.VisibilityState);

            _showOnlyCommand = new ShowOnlyCommand(Facade, new HashSet<Cubby>(CubbiesToIsolate), true);
            DoNestedCommand(_showOnlyCommand, cancelToken);

            // Only the first isolation records the lookup. Isolating again while an exit command
            // is registered keeps the earlier snapshot, and _isolationCmd stays null, so Undo and
            // Redo leave the facade's command alone.
            if (Facade.IsolationCommand == null)
            {
                _isolationCmd = new ExitIsolationCommand(Facade, visibilityStateLookup);
                Facade.IsolationCommand = _isolationCmd;
            }
        }

        public override void Undo()
        {
            _showOnlyCommand.Undo();
            if (_isolationCmd != null)
                Facade.IsolationCommand = null;
        }

        public override void Redo()
        {
            _showOnlyCommand.Redo();
            if (_isolationCmd != null)
                Facade.IsolationCommand = _isolationCmd;
        }

        public override string Description
        {
            get => CommandStrings.Isolate;
            set { }
        }
    }
}
