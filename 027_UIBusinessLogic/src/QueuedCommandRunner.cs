/*
 * Runs commands one at a time on a background processing queue and keeps their undo and redo
 * history. Run wraps each command in a do-item, and the undoer and redoer send their undo and redo
 * steps back through ProcessInQueue, so all three kinds of work share one queue and one order.
 * OnProcessData works through each batch. For each item it may show a progress dialog, then
 * processes the item and merges any follow-up reactions from the facade into a single undo entry.
 * Once the queue is drained it requests a compute sweep. A single cancellation token source is
 * shared by all of this, and it is replaced with a fresh one after a cancel has settled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using static GARSALIA.Core.DevFlags.Flags;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.Helpers;
using UI.Injection;

namespace UI.BusinessLogic
{
    public class QueuedCommandRunner : GarsaliaLightVmBase, IQueuedCommandRunner
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("QueuedRunnerForFacade");
        /// <summary>
        /// Single consumer for do, undo and redo items; OnProcessData receives queued items in
        /// batches on the queue's own thread.
        /// </summary>
        private readonly NQueue<CommandQueueItem> _processingQueue;
        private readonly CommandUndoer _undoer;
        private readonly CommandRedoer _redoer;
        private readonly Action _doAfterCommand;
        private ICommand? _clearHistory;
        /// <summary>
        /// Shared by queued items, progress dialogs and sweep requests, and reassigned after a
        /// cancellation, so the field must be read again each time rather than its token kept.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource = new();
        /// <summary>
        /// Scratch lists filled by the facade after a successful do; both are cleared before the
        /// next item, so reactions never leak into a later command.
        /// </summary>
        private readonly List<ICommandBase> _commandReactions = [];
        private readonly List<IReactToCommands> _reactors = [];
        private readonly IFacade? _facade;

        public QueuedCommandRunner(IManipulateCommandsToProvideUserExperience? manipulateCommandsToProvideUserExperience = null, IFacade? facade = null, Action? doAfterCommand = null, bool affectsDocumentCount = false)
        {
            ManipulateCommandsToProvideUserExperience = manipulateCommandsToProvideUserExperience;
            _facade = facade;
            _doAfterCommand = doAfterCommand;
            _processingQueue = new(OnProcessData, "Command Processing Queue", ThreadPriority.Normal);
            // Both get ProcessInQueue, so their steps run through the same queue, and they hold
            // references to each other once built.
            _redoer = new(ProcessInQueue) { Facade = facade, AffectsDocumentCount = affectsDocumentCount };
            _undoer = new(ProcessInQueue) { Facade = facade, AffectsDocumentCount = affectsDocumentCount };
            _redoer.Undoer = _undoer;
            _undoer.Redoer = _redoer;
        }

        /// <summary>
        /// Without a facade the token source is replaced at once; with one, it is replaced only
        /// after the compute engine's sweep queue empties, so a sweep still running keeps seeing
        /// the cancelled token.
        /// </summary>
        public void Cancel()
        {
            _cancelTokenSource.Cancel();
            _processingQueue.WaitForQueueToCatchUp();
            if (_facade == null)
            {
                _cancelTokenSource.Dispose();
                _cancelTokenSource = new CancellationTokenSource();
            }
            _facade?.Building.ComputeEngine.WaitForSweepQueueToEmpty(() =>
            {
                _cancelTokenSource.Dispose();
                _cancelTokenSource = new CancellationTokenSource();
            });
        }

        [CanBeNull] public IManipulateCommandsToProvideUserExperience? ManipulateCommandsToProvideUserExperience { get; }

        public ICommandUndoer Undoer { get { return _undoer; } }
        public ICommandRedoer Redoer { get { return _redoer; } }

        public IQueuedCommandRunner ActiveRunner => throw new NotImplementedException();

        public virtual bool CanRun(ICommandBase cmd) => true;

        public virtual async Task Run(ICommandBase cmd)
        {
            EnqueueCommand(cmd);
            // Waits on a thread-pool thread so the caller is not blocked; the task completes once
            // everything queued so far has run, not only this command.
            await Task.Run(_processingQueue.WaitForQueueToCatchUp);
        }

        private void EnqueueCommand(ICommandBase cmd)
        {
            // A missing description is only logged; the command is still queued.
            if (string.IsNullOrWhiteSpace(cmd.Description)) logger.Debug($"Description empty for command {cmd.GetType().Name}. Please fix!");
            DoCommandQueueItem item = new(_undoer, cmd, _redoer, ManipulateCommandsToProvideUserExperience);
            _processingQueue.Enqueue(item);
        }

        public void WaitForQueueToEmpty()
        {
            _processingQueue.WaitForQueueToCatchUp();
        }

        public ICommand ClearHistory
        {
            get
            {
                // Built once on first access. History is cleared only when OK is chosen, since
                // both the default and the cancel button are Cancel. The command is enabled only
                // while the undoer can undo.
                _clearHistory ??= new DelegateCommand(() =>
                {
                    if (Injector.GetInstance<IGarsaliaMessageBoxService>().ShowCustom(new GarsaliaMessageBox { Title = CommandStrings.Confirm_Deletion, Header = CommandStrings.Clear_undo_history_, Message = CommandStrings.Are_you_sure_you_d_like_to_clear_your_undo_history__This_operation_is_not_undoable_,
                    Type=DialogIcon.Caution,RightButton=DialogButton.Cancel,RightButtonShortcut='C',MiddleButton=DialogButton.OK,MiddleButtonShortcut='o',DefaultButton=DialogButton.Cancel,CancelButton=DialogButton.Cancel })
                    == DialogButton.OK) _undoer.Clear();
                }, () => _undoer.CanUndo);
                return _clearHistory;
            }
        }

        /// <summary>
        /// Ignores null items and commands that are not ICommandBase. An item flagged InUndo
        /// becomes an undo item, otherwise a redo item; either way this blocks until the queue
        /// catches up, so the caller returns after the step has run.
        /// </summary>
        private void ProcessInQueue([AllowNull] UndoRedoStackItem item)
        {
            if (item?.Command is not ICommandBase commandBase) return;
            if (item.InUndo)
            {
                UndoCommandQueueItem undoItem = new(_redoer, commandBase);
                _processingQueue.Enqueue(undoItem);
                _processingQueue.WaitForQueueToCatchUp();
            } else
            {
                RedoCommandQueueItem redoItem = new(_undoer, commandBase);
                _processingQueue.Enqueue(redoItem);
                _processingQueue.WaitForQueueToCatchUp();

            }
        }

        protected override void OnDispose()
        {
            _processingQueue.Dispose();
            _undoer.Dispose();
            _redoer.Dispose();
        }

        private void OnProcessData(List<CommandQueueItem> data)
        {
            foreach (CommandQueueItem cqItem in data)
            {
                // Once cancellation is requested, the remaining items of this batch are not
                // processed in this loop.
                if (_cancelTokenSource.IsCancellationRequested)
                    break; 
                ICommandBase cmd = cqItem.Command;
                IProgressDialogBehavior? progressDialogBehavior = cmd.ProgressDialogBehavior;
                StatusDialogViewModel? progressVm = null;
                // No progress dialog appears in unit tests or for DoNotShowProgressDialog; the
                // dialog's cancel button is wired only for cancelable commands.
                if (!Globals.InUnitTest && progressDialogBehavior is not DoNotShowProgressDialog)
                {
                    progressVm = new StatusDialogViewModel(progressDialogBehavior, (StatusUpdater)cmd.StatusUpdater, cmd.ProgressUpdater);
                    if (cmd.IsCancelable)
                        progressVm.OnCancel = _cancelTokenSource.Cancel;
                }
                cqItem.Process(_cancelTokenSource.Token);

                progressVm?.Completed();
                // Reactions are gathered only after a successful do, never after an undo or redo.
                if (cmd.LastResult && cqItem is DoCommandQueueItem)
                {
                    _facade?.FacadeContentInfo.GetCommandReactions(_commandReactions,_reactors);
                    if (_commandReactions.Any())
                    {
                        // The command's own undo entry is popped and replaced by rectifyCmd, so a
                        // single undo step reverts both the reactions and the original command.
                        // OnDo runs only the reactions, because the original has already run. The
                        // in-place Reverse flips the list on each call. For a command C with
                        // reactions R1, R2, undo runs R2, R1, then C; redo runs C, then R1, R2.
                        _undoer.Undos.Pop();
                        List<ICommandBase> reactions = _commandReactions.ToList();
                        GenericCommand rectifyCmd = new(_facade)
                        {
                            Description = cmd.Description,
                            OnDo = () => { foreach (ICommandBase? subCmd in reactions) subCmd.Do(_cancelTokenSource.Token); }, 
                            OnUndo = () =>
                            {
                                //they need to be undone backwards
                                reactions.Reverse();
                                foreach (ICommandBase subItem in reactions) subItem.Undo();
                                cmd.Undo();
                            },
                            OnRedo = () =>
                            {
                                cmd.Redo();
                                reactions.Reverse();
                                foreach (ICommandBase subItem in reactions)  subItem.Redo();
                            }
                        };
                        foreach (var reactor in _reactors)
                            reactor.AfterReactionsExecuted();
                        // Processed directly rather than enqueued, so the combined entry reaches
                        // the undo stack before any later queued item runs.
                        DoCommandQueueItem rectifyDo = new(_undoer, rectifyCmd, _redoer, ManipulateCommandsToProvideUserExperience);
                        rectifyDo.Process(_cancelTokenSource.Token);
                        _commandReactions.Clear();
                    }
                    if (_reactors.Any())
                        _reactors.Clear();
                }
            }
            // Post-command work runs only when nothing else is queued, so a burst of commands
            // leads to one sweep.
            if (_processingQueue.HasQueuedItems()) return;
            _doAfterCommand?.Invoke();
            var computeEngine = _facade?.Building.ComputeEngine;
            // With the ForceSweep flag, a sweep is demanded and the building hierarchy and view
            // models are checked and repaired. Otherwise a sweep is requested with the current
            // token so a cancel can stop it.
            if (DevFlags.Check(ForceSweep))
            {
                computeEngine?.DemandSweep();
                if (_facade is Facade f)
                {
                    if (f.Building.FixHierarchyIfNeeded())
                        ReportAndLogError(
                            "Internal data inconsistency detected (SA-12472).  Please make note of what you were doing when this happened and report it to the development team along with the log file.");
                    f.WaitForBuildingChangeQueueToCatchUp();
                    if (f.ViewModelManager is ViewModelManager vm && vm.FixCorruption(_facade, false))
                        ReportAndLogError(
                            "Internal data inconsistency detected (SA-12467).  Please make note of what you were doing when this happened and report it to the development team along with the log file.");
                }
            }
            else
                computeEngine?.RequestSweep(_cancelTokenSource.Token);

            // After a cancellation the token source is replaced once the sweep queue empties, or
            // at once when there is no compute engine.
            if (_cancelTokenSource.IsCancellationRequested)
                computeEngine?.WaitForSweepQueueToEmpty(() =>
                {
                    _cancelTokenSource.Dispose();
                    _cancelTokenSource = new CancellationTokenSource();
                });
            if (_cancelTokenSource.IsCancellationRequested && computeEngine == null)
            {
                _cancelTokenSource.Dispose();
                _cancelTokenSource = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Needs a facade. Logs the descriptions of every undo entry at fatal level, then publishes
        /// a severe toast with zero duration.
        /// </summary>
        private void ReportAndLogError(string errorMessage)
        {
            logger.Fatal("Command Stack:");
            foreach (UndoRedoStackItem item in _facade!.CommandRunner.Undoer.Undos.ToList())
                logger.Fatal("  " + item.Command.Description);
            logger.Fatal("***END File Corruption Detected***");
            ShowToastPayload payload = new("!! Inconsistent Data !!",errorMessage,ToastSeverity.Severe) { ToastDuration = TimeSpan.Zero, ToastIcon = "FailIcon" };
            IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<ShowToastEvent>().Publish(payload);
        }
    }
}
