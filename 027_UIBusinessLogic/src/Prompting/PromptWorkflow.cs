/*
 * Drives a multi-step prompt: steps are held on a stack and begun one at a time, and each step
 * reports completion with optional successor steps, which are pushed to run next. A private
 * command runner registered with the facade records each successful undoable command against the
 * step that is current. These records let backup undo a step or a single command, let cancel undo
 * everything, and let reset rebuild the prompt from duplicates of its original steps. Selection,
 * hover, cursor and end-of-step requests from the UI are forwarded to the current step when it is
 * a selection step. When the stack empties, commands are wrapped for undo unless the prompt was
 * cancelled, Cleanup restores selection and view-model state, and the completion callback and end
 * actions run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class PromptWorkflow : GarsaliaLightVmBase, IPromptWorkflow
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PromptingManager");
        private readonly IFacade _facade;
        private readonly QueuedCommandRunner _commandRunner;
        /// <summary>
        /// An entry is created when a step becomes CurrentStep, and the runner records commands
        /// only for a current step that has an entry.
        /// </summary>
        private readonly GarsaliaThreadSafeDictionary<IPromptStep, GarsaliaThreadSafeList<ICommandBase>> _commandsPerStep = new GarsaliaThreadSafeDictionary<IPromptStep, GarsaliaThreadSafeList<ICommandBase>>();
        /// <summary>
        /// Steps that have been made current; Reverse and LastOrDefault over this set are used to
        /// find the most recently started steps.
        /// </summary>
        private readonly HashSet<IPromptStep> _executedSteps = new HashSet<IPromptStep>();
        /// <summary>
        /// Holds the pending steps with the next one on top, so sequences are pushed in reverse to
        /// keep their original order.
        /// </summary>
        private readonly Stack<IPromptStep> _promptSteps = new Stack<IPromptStep>();
        /// <summary>
        /// These actions run at the end of Cleanup; because this is a set, the same delegate
        /// registered twice runs once.
        /// </summary>
        private readonly HashSet<Action> _onEnded = new HashSet<Action>();
        private readonly AsyncEventManager<WorkflowState> _eventManager = new AsyncEventManager<WorkflowState>(WorkflowState.Idle);
        private Action _whenDone;
        private IPromptStep _activeStep;
        /// <summary>
        /// Holds duplicates of the constructor's steps that are never begun, so Reset can rebuild
        /// the stack from fresh copies.
        /// </summary>
        private readonly ReadOnlyCollection<IPromptStep> _pristineSteps;
        /// <summary>
        /// This callback is created once and handed to every step's Begin, so all steps report
        /// completion through CompleteActiveStep.
        /// </summary>
        private Action<IEnumerable<IPromptStep>> _onStepComplete;
        private IRunnerCleaner _runnerCleaner;
        private ISelectionHolder _selectionBeforePromptingStarted;
        /// <summary>
        /// Holds the value of CommandQueueItem.LogCommands captured in Begin, which is restored
        /// when the prompt finishes or resets.
        /// </summary>
        private bool _prevLogCommands;
        private readonly object _viewModelsCreatedWithinPromptLock = new object();
        private readonly List<IToyViewModel> _viewModelsCreatedWithinPrompt = new List<IToyViewModel>();
        /// <summary>
        /// Set by Cleanup so that view models added after the prompt ends are no longer tagged.
        /// </summary>
        private bool _viewModelsCreatedWithinPromptCleared;
        /// <summary>
        /// When true, Cleanup leaves the current selection alone instead of restoring the one
        /// captured in Begin.
        /// </summary>
        private bool _promptIsRestarting = false;

        public PromptWorkflow(IFacade facade, IPromptStep step, Func<string> name, object id = null) : this(facade, step.YieldList(), name, id)
        {

        }

        public PromptWorkflow(IFacade facade, IEnumerable<IPromptStep> stepUnos, Func<string> name, object id = null)
        {
            _facade = facade;
            Name = name;
            Id = id;

            _commandRunner = new PromptCommandRunner(this);
            var steps = stepUnos as IList<IPromptStep> ?? stepUnos.ToList();
            // Null entries are skipped, and the pristine list holds duplicates while the originals
            // themselves are pushed for the first run.
            _pristineSteps = new ReadOnlyCollection<IPromptStep>(steps.Where((s) => s != null).Select((s) => s.Duplicate()).ToList());
            if (stepUnos == null || !steps.Any())
            {
                throw new ArgumentNullException("stepUnos", "Prompt created with nothing to do!");
            }

            // Pushing in reverse leaves the first step on top, so steps A, B, C pop as A, then B,
            // then C.
            foreach (var s in steps.Where(s => s != null).Reverse())
            {
                _promptSteps.Push(s);
            }
        }

        /// <summary>
        /// This runner is registered with the facade for the life of the prompt and files each
        /// finished command under the workflow's current step.
        /// </summary>
        private class PromptCommandRunner : QueuedCommandRunner
        {
            private readonly PromptWorkflow _promptWorkflow;

            public PromptCommandRunner(PromptWorkflow workflow)
                : base(workflow._facade.CommandRunner.ActiveRunner.ManipulateCommandsToProvideUserExperience, workflow._facade)
            {
                _promptWorkflow = workflow;
            }

            public override async Task Run(ICommandBase cmd)
            {
                await base.Run(cmd);
                // Only successful, undoable commands are kept, and the check runs after the await,
                // so a command is filed under whichever step is current when it finishes.
                if (cmd.LastResult && cmd.CanUndo && _promptWorkflow._commandsPerStep.ContainsKey(_promptWorkflow.CurrentStep))
                {
                    _promptWorkflow._commandsPerStep[_promptWorkflow.CurrentStep].Add(cmd);
                }
            }

            /// <summary>
            /// Once disposed, it refuses every command; otherwise it defers to the optional
            /// CanRunCommand filter, and with no filter any command may run.
            /// </summary>
            public override bool CanRun(ICommandBase cmd)
            {
                if (_disposed)
                {
                    return false;
                }

                if (_promptWorkflow.CanRunCommand != null && !_promptWorkflow.CanRunCommand(cmd))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// This value replaces CommandQueueItem.LogCommands for the prompt's duration, but only
        /// when logging was on at Begin.
        /// </summary>
        public bool LogCommandsToScriptRecorderDuringPrompt { get; set; }
        /// <summary>
        /// Passed to the runner cleaner when the finished prompt's commands are wrapped.
        /// </summary>
        public Type LogSingleCommandToScriptRecorder { get; set; }

        public bool LockLayoutEditorPropertyPanel{ get; set; }

        public object Id { get; }
        public Func<string> Name { get; }
        public bool BlockPromptSelection { get; set; }
        public AsyncEventManager<WorkflowState> EventManager => _eventManager;

        /// <summary>
        /// Starts, or via Reset restarts, the prompt: it tags new view models, swaps command
        /// logging, registers the runner and remembers the selection before beginning the top step.
        /// </summary>
        public void Begin(Action whenDone = null)
        {
            _facade.ViewModelManager.OnToyViewModelAddedToFacade += OnToyViewModelAddedToFacade;
            _prevLogCommands = CommandQueueItem.LogCommands;
            if (_prevLogCommands)
            {
                CommandQueueItem.LogCommands = LogCommandsToScriptRecorderDuringPrompt;
            }

            // The runner is registered only on the first Begin, and a later Begin from Reset
            // reuses that registration.
            if (_runnerCleaner == null)
            {
                _runnerCleaner = _facade.AddRunner(_commandRunner);
            }

            // Captured before any step runs so that Cleanup can put it back unless the prompt is
            // restarting.
            _selectionBeforePromptingStarted = _facade.SelectionManager.GetCurrentSelectionHolder();
            EventManager.Fire(WorkflowState.Begin, null).Wait();
            _whenDone = whenDone;

            if (_onStepComplete == null)
            {
                _onStepComplete = s => CompleteActiveStep(s);
            }

            if (_promptSteps.Any())
            {
                CurrentStep = _promptSteps.Pop();
                CurrentStep.Begin(_onStepComplete);
                EventManager.Fire(WorkflowState.ChangedStep, CurrentStep).Wait();
            }
            else
            {
                // With no pending steps, the prompt ends at once and the completion callback runs.
                Cleanup();
                _whenDone?.Invoke();
            }
        }

        /// <summary>
        /// Marks each toy view model added while the prompt runs as created within it; Cleanup
        /// later clears that mark on all of them.
        /// </summary>
        private void OnToyViewModelAddedToFacade(GARSALIA.Data.Framework.Toy addedToy, IToyViewModel addedToyVm)
        {
            lock (_viewModelsCreatedWithinPromptLock)
            {
                if (_viewModelsCreatedWithinPromptCleared)
                {
                    return;
                }

                _facade.PromptingManager.IsSelectable(addedToyVm);
                addedToyVm.OnViewModelCreatedWithinPrompt(true);
                _viewModelsCreatedWithinPrompt.Add(addedToyVm);
            }
        }

        public bool WasCancelled { get; private set; }

        /// <summary>
        /// Undoes executed steps newest first, then drains the runner's whole undo list, then ends
        /// via CompleteActiveStep(null); with the stack emptied and WasCancelled set, that path
        /// skips wrapping for undo and runs Cleanup.
        /// </summary>
        public void OnCancel(bool promptIsRestarting = false)
        {
            _promptIsRestarting = promptIsRestarting;
            WasCancelled = true;
            Injector.GetInstance<ICursorManager>().ClearCursorOverride();
            // Graphics updates stay paused across the undo loops so the view is not redrawn after
            // each undone command.
            _facade.GraphicsPaneMgr.PauseGraphicalUpdates();
            foreach (var step in _executedSteps.Reverse().ToList())
            {
                step.Undo();
            }

            while (_commandRunner.Undoer.CanUndo)
            {
                _commandRunner.Undoer.UndoLast.ExecuteAsync(null).Wait();
            }

            _facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
            _executedSteps.Clear();
            _promptSteps.Clear();
            CompleteActiveStep(null);
        }

        public void OnHoverEnter(object item, SelectionSource source)
        {
            (CurrentStep as SelectionStep)?.OnHoverEnter(item);
        }

        public void OnHoverLoiter(object item, SelectionSource source)
        {
            (CurrentStep as SelectionStep)?.OnHoverLoiter(item);
        }

        public void OnHoverLeave(object item)
        {
            (CurrentStep as SelectionStep)?.OnHoverLeave(item);
        }

        /// <summary>
        /// Acts only when both the current step and the new one are selection steps; otherwise
        /// nothing changes.
        /// </summary>
        public void ClearAndReplaceCurrentSelectionStep(IPromptStep newSelectionStep)
        {
            if (CurrentStep is SelectionStep stepToClear && newSelectionStep is SelectionStep)
            {
                var promptStepToClear = CurrentStep;
                // Clearing first leaves no step current while its commands are undone, and lets
                // the new step pass the setter's equality check to get fresh tracking.
                CurrentStep = null;
                ClearAndRemoveStep(promptStepToClear);

                //The rest of this is here to support the brain merge visualizer in a somewhat weird way. We'll undo all selects that were made
                //for that step
                if (promptStepToClear is CompositeSelectionStep cs && 
                    cs.GetAssociatedSteps() != null)
                {
                    foreach (var step in cs.GetAssociatedSteps())
                    {
                        ClearAndRemoveStep(step);
                    }
                }

                CurrentStep = newSelectionStep;
                CurrentStep.Begin(_onStepComplete);
                EventManager.Fire(WorkflowState.ChangedStep, CurrentStep).Wait();
            }

            // Fully undoes the step and drops its executed entry and command list, so backup and
            // reset no longer see it.
            void ClearAndRemoveStep(IPromptStep promptStep)
            {
                ClearAndResetStep(promptStep, false);
                _executedSteps.Remove(promptStep);
                _commandsPerStep.SafeRemove(promptStep);
            }
        }

        /// <summary>
        /// Undoes the current step's commands, then walks back through executed steps until one
        /// needing input is found and re-begun; if none is left, the whole prompt is reset.
        /// </summary>
        public void OnBackupRequested()
        {
            if (CurrentStep == null)
            {
                return;
            }

            var commands = _commandsPerStep[CurrentStep];

            //Check to see if there's anything extra related to prompting to 'undo'
            var shouldReset = _executedSteps.Any((s) => s != CurrentStep && s is SelectionStep { RequiresInput: true });

            // Backup does nothing when the current step ran no commands and no other
            // input-requiring selection step has run.
            shouldReset |= commands.Any();
            if (!shouldReset)
            {
                return;
            }

            // With UndoOneCommandAtATime and three recorded commands, only the last is undone and
            // the step stays current; with one command, the whole step is reset.
            bool undoOneCommandAtATime = false;
            if (CurrentStep is SelectionStep s)
            {
                undoOneCommandAtATime =  s.UndoOneCommandAtATime &&
                _commandsPerStep[s].Count > 1;
            }

            ClearAndResetStep(CurrentStep, undoOneCommandAtATime);
            if (undoOneCommandAtATime)
            {
                //We've only undone one, don't change the step yet
                return;
            }

            var step = CurrentStep;
            CurrentStep = null;
            while (true)
            {
                _executedSteps.Remove(step);
                _commandsPerStep.SafeRemove(step);
                // Example: with A (needs input), B and current C executed, C and B are dropped and
                // duplicated onto the stack, and A is reset and begun again, so the order becomes
                // A, B, C.
                if (!step.IsCopy)
                {
                    _promptSteps.Push(step.Duplicate());
                }

                step = _executedSteps.LastOrDefault();
                //Welp..if there's no previous step, we have to start over
                if (step == null)
                {
                    Reset();
                    return;
                }

                ClearAndResetStep(step, false);     
                if (step is SelectionStep ss && ss.RequiresInput)
                {
                    break;
                }
            }

            // CompleteActiveStep pushes the reached step and pops it straight away, so it becomes
            // current again with its command list already emptied.
            CompleteActiveStep(step.Yield());
        }

        /// <summary>
        /// When undoJustOneCommand is false, the step is cleaned up and undone before all its
        /// commands are undone newest first; when true, only the newest command is undone.
        /// </summary>
        private void ClearAndResetStep(IPromptStep step, bool undoJustOneCommand)
        {
            if (!undoJustOneCommand)
            {
                step.Cleanup();
                step.Undo();
            }

            var associatedCommands = _commandsPerStep[step];
            int startingCommandCount = associatedCommands.Count;

            _facade.GraphicsPaneMgr.PauseGraphicalUpdates();
            // With three commands, the loop runs c = 2 only when undoing one command, and c = 2,
            // 1, 0 otherwise; each undone command is removed from the list.
            for (int c = (startingCommandCount - 1); c >= (undoJustOneCommand ? startingCommandCount - 1 : 0); c--)
            {
                _commandRunner.Undoer.UndoCommands(associatedCommands[c].Yield());
                associatedCommands.RemoveAt(c);
            }

            _facade.GraphicsPaneMgr.ResumeGraphicalUpdates();
        }

        /// <summary>
        /// Undoes everything, rebuilds the stack from fresh duplicates of the pristine steps, and
        /// calls Begin again with the same completion callback.
        /// </summary>
        public void Reset()
        {
            foreach (var step in _executedSteps.Reverse())
            {
                step.Cleanup();
                step.Undo();
                _commandRunner.Undoer.UndoCommands(_commandsPerStep[step]);
            }

            _promptSteps.Clear();
            var steps = _pristineSteps.Select((s) => s.Duplicate()).ToList();
            // Reversed so the first pristine step is pushed last and pops first.
            steps.Reverse();
            foreach (var s in steps)
            {
                _promptSteps.Push(s);
            }

            //Undo the commands we executed in Undoing all the steps...we already restored
            //everything
            // If we don't clear the commands per step we run out of memory. This should be safe since we cleared
            // all commands above.
            _commandsPerStep.Clear();
            _executedSteps.Clear();
            CurrentStep = null;
            _commandRunner.Undoer.UndoCommands(_commandRunner.Undoer.Undos.Select((u) => u.Command));
            // Restored before Begin so that Begin captures the original logging value again rather
            // than the prompt's override.
            CommandQueueItem.LogCommands = _prevLogCommands;
            Begin(_whenDone);
        }

        /// <summary>
        /// Only a current selection step receives selection changes; multi-select steps get
        /// intermediate updates, while single-select steps complete on a selection and ignore
        /// deselections.
        /// </summary>
        public void OnSelection(IEnumerable<object> selectedItems, IEnumerable<object> deselectedItems, SelectionSource source, GraphicalSelectionMethod selMethod)
        {
            if (!(CurrentStep is SelectionStep selStep))
            {
                return;
            }

            // When both lists are null on a multi-select step, a null intermediate selection is
            // passed with false.
            if (selectedItems == null && deselectedItems == null && selStep.AllowMultipleSelection)
            {
                selStep.OnIntermediateSelection(null, source, false);
                return;
            }

            if (selectedItems != null)
            {
                List<object> all = selectedItems.ToList();
                if (selStep.AllowMultipleSelection)
                {
                    selStep.OnIntermediateSelection(all, source, true);
                }
                else
                {
                    selStep.Selected(all, source, selMethod);
                }
            }

            if (deselectedItems != null)
            {
                List<object> all = deselectedItems.ToList();
                if (selStep.AllowMultipleSelection)
                {
                    selStep.OnIntermediateSelection(all, source, false);
                }
            }
        }

        /// <summary>
        /// A multi-select step is completed with the components and toy view models currently
        /// selected; otherwise the step's PromptConfirmedWithNoSelection result supplies the next
        /// steps.
        /// </summary>
        public void OnRequestCurrentStepEnd()
        {
            if (CurrentStep == null)
            {
                return;
            }

            if (CurrentStep is SelectionStep selStep &&
                selStep.AllowMultipleSelection)
            {
                //Well...are they kind of skipping this step? 
                //We use the current selection if it exists, otherwise we use the dummy
                List<object> allObjects = new List<object>();
                allObjects.AddRange(_facade.SelectionManager.CurrentComponentSelection);
                allObjects.AddRange(_facade.SelectionManager.SelectedToyViewModels);

                if (allObjects.Any())
                {
                    selStep.Selected(allObjects, SelectionSource.Undefined, SelectionManager.MakeFromKeyboardState());
                    return;
                }
            }

            CompleteActiveStep(CurrentStep.PromptConfirmedWithNoSelection());
        }

        public void UpdateCursor(string cursorPacketPrompt)
        {
            (CurrentStep as SelectionStep)?.UpdateCursor(cursorPacketPrompt);
        }

        public void SetCursor(string cursorPacketPrompt = null)
        {
            (CurrentStep as SelectionStep)?.SetCursor(cursorPacketPrompt);
        }

        /// <summary>
        /// This is the external path to completion and behaves like the callback handed to each
        /// step.
        /// </summary>
        public void StepCompleted(IEnumerable<IPromptStep> successiveSteps)
        {
            CompleteActiveStep(successiveSteps);
        }

        /// <summary>
        /// The prompt's runner checks this before each command, and a null value allows all
        /// commands.
        /// </summary>
        public Func<ICommandBase, bool> CanRunCommand { get; set; }

        /// <summary>
        /// Waits for the runner cleaner to wrap the executed commands under the prompt's name;
        /// nothing happens when no runner was registered.
        /// </summary>
        private void WrapPromptOperationForUndo()
        {
            _runnerCleaner?.WrapExecutedCommandsOntoDesiredRunner(Name, LogSingleCommandToScriptRecorder).Wait();
        }

        /// <summary>
        /// Cleans up the finishing step and pushes its successors, then begins the next pending
        /// step; when none remain, it restores logging, wraps unless cancelled, runs Cleanup and
        /// invokes the completion callback.
        /// </summary>
        private void CompleteActiveStep(IEnumerable<IPromptStep> steps)
        {
            CurrentStep?.Cleanup();
            EventManager.Fire(WorkflowState.PromptBeginFired, CurrentStep).Wait();

            if (steps != null)
            {
                // Successors X and Y are pushed as Y then X, so X runs before anything that was
                // already pending.
                foreach (var step in steps.Where((s) => s != null).Reverse())
                {
                    _promptSteps.Push(step);
                }
            }
 
            if (!_promptSteps.Any())
            {
                CommandQueueItem.LogCommands = _prevLogCommands;
                if (!WasCancelled)
                {
                    WrapPromptOperationForUndo();
                }

                Cleanup();
                _whenDone?.Invoke();
                return;
            }

            CurrentStep = _promptSteps.Pop();
            CurrentStep.Begin(_onStepComplete);
            EventManager.Fire(WorkflowState.ChangedStep, CurrentStep).Wait();
        }

        /// <summary>
        /// Setting a non-null step adds a command list and marks the step executed; setting the
        /// same value does nothing, and null only clears the reference.
        /// </summary>
        public IPromptStep CurrentStep
        {
            get => _activeStep;
            private set
            {
                if (_activeStep == value)
                {
                    return;
                }

                _activeStep = value;
                if (_activeStep != null)
                {
                    var newCommandList = new GarsaliaThreadSafeList<ICommandBase>();
                    _commandsPerStep.SafeAdd(_activeStep, newCommandList);
                    _executedSteps.Add(_activeStep);
                }

                RaisePropertyChanged(nameof(CurrentStep));
            }
        }

        /// <summary>
        /// Registers an action for the end of Cleanup; when already disposed, a warning is logged
        /// and the action is invoked immediately.
        /// </summary>
        public void DoWhenEnded(Action action)
        {
            if (_disposed)
            {
                logger.Warn("Workflow already disposed!!");
                action.Invoke();
            }

            _onEnded.Add(action);
        }

        /// <summary>
        /// Untags the prompt's view models and clears vector highlights, makes all toy view models
        /// selectable, refreshes graphics and drops step tracking; it then restores the selection,
        /// runs end actions and disposes the runner.
        /// </summary>
        private void Cleanup()
        {
            // Clearing this first means no step is current while cleanup runs.
            CurrentStep = null;

            lock (_viewModelsCreatedWithinPromptLock)
            {
                foreach (var vm in _viewModelsCreatedWithinPrompt)
                {
                    vm.OnViewModelCreatedWithinPrompt(false);
                }

                // From here on, OnToyViewModelAddedToFacade ignores newly added view models.
                _viewModelsCreatedWithinPromptCleared = true;
            }

            _promptSteps.Clear();
            foreach (var vgToy in _facade.ViewModelManager.AllToyViewModelsOfType<VectorGroupToyViewModel>().ToList())
            {
                vgToy.VectorHighlightList.Clear();
            }

            foreach (var vm in _facade.ViewModelManager.AllToyViewModels)
            {
                vm.IsSelectable = true;
            }

            _facade.CadHelper.Cleanup();
            _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(_facade.ViewModelManager.AllToyViewModels);
            _commandsPerStep.Clear();
            _executedSteps.Clear();

            if (!_promptIsRestarting)
            {
                _facade.SelectionManager.SetSelection(_selectionBeforePromptingStarted).Wait();
            }

            //This is important...we're finished with our undo!
            foreach (var onEnded in _onEnded)
            {
                onEnded?.Invoke();
            }

            // The runner is removed and disposed after the end actions; its CanRun then refuses
            // any further command.
            _facade.RemoveRunner(_commandRunner);
            _commandRunner.Dispose();
        }

        /// <summary>
        /// Unhooks the view-model event, clears the cursor override, and disposes the event manager
        /// and the runner, which Cleanup may already have disposed.
        /// </summary>
        protected override async void OnDispose()
        {
            _facade.ViewModelManager.OnToyViewModelAddedToFacade -= OnToyViewModelAddedToFacade;
            Injector.GetInstance<ICursorManager>().ClearCursorOverride();

            EventManager.Dispose();
            _commandRunner.Dispose();
        }
    }
}
