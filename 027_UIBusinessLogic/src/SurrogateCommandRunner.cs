/*
 * Routes commands to a stack of queued runners, and the most recently added runner that accepts a
 * command runs it. The constructor creates the base runner with the facade and counts it towards
 * documents. SetActiveRunner pushes further runners and RemoveRunner takes them off. The undo,
 * redo, clear-history and cancel members always refer to the last runner in the list. All list
 * access is locked on the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic
{
    public class SurrogateCommandRunner : GarsaliaLightVmBase, IUndoRedoCommandRunner
    {
        private readonly IFacade _facade;
        private readonly List<IQueuedCommandRunner> _runners = [];

        public SurrogateCommandRunner(IFacade facade, IManipulateCommandsToProvideUserExperience manipulateCommandsToProvideUserExperience)
        {
            _facade = facade;
            _runners.Add(new QueuedCommandRunner(manipulateCommandsToProvideUserExperience, facade, null,true));
        }

        public Task Run(ICommandBase command)
        {
            lock (_runners)
            {
                // Searches from the top of the stack; if no runner accepts the command, a
                // completed task is returned and nothing runs.
                for (int i = _runners.Count - 1; i >= 0; i--)
                {
                    IQueuedCommandRunner runner = _runners[i];
                    if (runner.CanRun(command))
                        return runner.Run(command);
                }
            }
            return Task.CompletedTask;
        }

        public IRunnerCleaner SetActiveRunner(IQueuedCommandRunner runner)
        {
            RunnerCleaner cleaner;
            lock (_runners)
            {
                // The cleaner is given the previously active runner before the new one is added; a
                // duplicate runner throws and leaves the stack unchanged.
                cleaner = new (runner,ActiveRunner, _facade);
                if (_runners.Contains(runner))throw new InvalidOperationException($"Runner {runner} already exists in the stack!");
                _runners.Add(runner);
            }

            return cleaner;
        }

        public bool RemoveRunner(IQueuedCommandRunner runner)
        {
            lock (_runners)
            {
                if (!_runners.Contains(runner)) return false;
                _runners.Remove(runner);
            }
            // Undoer and Redoer now come from a different runner, so bindings are told to read
            // them again.
            RaisePropertyChanged(nameof(Undoer));
            RaisePropertyChanged(nameof(Redoer));

            return true;
        }

        public void WaitForQueueToEmpty()
        {
            List<IQueuedCommandRunner> runners;
            lock (_runners)
            {
                // The list is copied so the waits happen outside the lock; the topmost runner is
                // waited on first.
                runners = _runners.ToList();
            }

            for (int i = runners.Count - 1; i >= 0; i--)
                runners[i].WaitForQueueToEmpty();
        }

        protected override void OnDispose()
        {
            // Only the base runner created in the constructor is disposed here.
            _runners[0].Dispose();
            base.OnDispose();
        }

        #region IUndoRedoCommandRunner

        public IQueuedCommandRunner ActiveRunner { get { lock (_runners) return _runners.Last(); } }

        public void Cancel()
        {
            ActiveRunner.Cancel();
        }

        public ICommand? ClearHistory => ActiveRunner.ClearHistory;

        public ICommandUndoer Undoer => ActiveRunner.Undoer;

        public ICommandRedoer Redoer => ActiveRunner.Redoer;

        public bool CanRun(ICommandBase cmd) => true;
        #endregion IUndoRedoCommandRunner
    }
}
