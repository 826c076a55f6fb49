using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers
{
	public class OperationGrouper
    {
        private IRunnerCleaner _runnerCleaner;

        // used to make sure we cannot continue to use after intent is resolved
        private bool _nothingMoreToDo;

        public IFacade Facade { get; }

        /// <summary>
        /// Will run all commands recived by the Facade by this runner. Once the Undoers are checked to know if there is something doen by execution of all these commands, then the main Runner is restored and this runner garbageCollected
        /// </summary>
        public QueuedCommandRunner DesiredRunner { get; }

        private readonly List<Action> _refreshActions = new List<Action>();

        // onRefresh is an Action executed after a piece of work has been done towards regenerating data to be examined before committing to any course of action.
        // e.g. when you create a candidate group you wnat to see the members and summary of group fit, being able to show a dialog and react when it closes.
        // so, this action is emitted after each simulation runs and needs to be passed around by all the commands issued within.
        private OperationGrouper(IFacade facade, Action onRefresh = null)
        {
            Facade = facade;
            if (onRefresh != null)
            {
                AddToRefresh(onRefresh);
            }

            // The queued runner copies the user-experience setting of the runner that is active
            // right now, so this must be built before AddRunner makes it the active one. OnRefresh
            // is passed along, so every command it runs also triggers the refresh actions.
            DesiredRunner = new QueuedCommandRunner(facade.CommandRunner.ActiveRunner.ManipulateCommandsToProvideUserExperience, facade, OnRefresh, false);
        }


        /// <summary>
        /// instantiates a grouping process wherein all commands executed by the main runner are captured by a new Operational runner. Is in this way all user interface input requests can co-exist with the same infrastructure
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="onRefresh">this is a delegate or Action meant to instruct the user of the status of the procedures. This method will be invoked by all processes involved in the work done during this grouping</param>
        public static OperationGrouper CaptureAllCommands(IFacade facade, Action onRefresh = null)
        {
            OperationGrouper grouper = new OperationGrouper(facade, onRefresh);
            // The returned cleaner is the only handle Accept and CancelChanges have on the
            // captured commands. Using the constructor directly would leave it null.
            grouper._runnerCleaner = facade.AddRunner(grouper.DesiredRunner);
            return grouper;
        }

        public async Task Do(ICommandBase cmd)
        {
            await DesiredRunner.Run(cmd);
            // Refresh runs only after the awaited command has finished, so the callbacks see its
            // results.
            OnRefresh();
        }

        public void OnRefresh()
        {
            // Actions run in the order they were added. An exception in one stops the rest.
            _refreshActions.ForEach(action => action());
        }

        public void AddToRefresh(Action action)
        {
            _refreshActions.Add(action);
        }

        [Conditional("DEBUG")]
        private void FinishedConditionalCheck()
        {
            // Only runs in DEBUG builds. In release, a second Accept or Cancel is not detected
            // here.
            if (_nothingMoreToDo)
            {
                throw new InvalidOperationException("Accept or Cancel already called!");
            }
        }

        private void OnFinished()
        {
            _nothingMoreToDo = true;
            DesiredRunner?.Dispose();
        }

        public async Task Accept(AcceptAction acceptAction)
        {
            // The accept action has to run while the runner is still registered, because it wraps
            // the commands captured on it.
            await acceptAction.Action(_runnerCleaner);

            // remove the runner now to this runner isn't selected when a background job continues
            Facade.RemoveRunner(DesiredRunner);
            OnFinished();
        }

        // CancelChanges, for all intents and purposes, 'Revert to BeforeCommands'
        public async Task CancelChanges()
        {
           // Undo runs off the calling thread, so removal and disposal happen on that worker
           // thread too.
           await Task.Run(() =>
            {
                _runnerCleaner.UndoExecutedCommands();

                Facade.RemoveRunner(DesiredRunner);

                OnFinished();
            });
        }

        /// <summary>
        /// Did the user do anything? We know during execution if the user has issued a command against the data.
        /// This can be used to decide if cancellation is enough, or if we need to ask for a save of changes before canceling.
        /// </summary>
        public bool CommandsExecuted
        {
            get
            {
                // This is true once any command has left an undo entry on the captured runner.
                // Before that, and after an undo, it is false.
                return DesiredRunner.Undoer.Undos.Any();
            }
        }


        /// <summary>
        /// after this method, the grouper can no longer be used.
        /// </summary>
        public void EndRuntime(out List<ICommandBase> executedCommandsInExecutionOrder)
        {
            // wait for the last command to run, so we don't mess up the main thread
            DesiredRunner.WaitForQueueToEmpty();

            // all commands executed and captured in an undo stack. Oldest are last.
            executedCommandsInExecutionOrder = DesiredRunner.Undoer.Undos.Select(u => u.Command).Reverse().ToList();

            // The runner is removed only after the list is built from its undo stack, because
            // OnFinished disposes it next.
            Facade.RemoveRunner(DesiredRunner);

            OnFinished();
        }

        #region DEBUG_ONLY_CODE

        [Conditional("DEBUG")]
        private static void AssertInExecutionOrder(IReadOnlyList<ICommandBase> commands)
        {
            // With fewer than two commands, nothing is checked.
            for (int i = 1; i < commands.Count; i++)
            {
                System.Diagnostics.Debug.Assert(
                    commands[i].LastStart >
                    commands[i - 1].LastStart);
            }
        }

        #endregion
    }
}
