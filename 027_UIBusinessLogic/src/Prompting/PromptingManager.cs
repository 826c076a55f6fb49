using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Simple packet output for future handling
    /// in fact, used to force the workflow queue to finish processing all outstanding events before
    /// a step is ended
    /// </summary>
    public class RequestEndPacket
    {
        public RequestEndPacket()
        {
        }
    }

    public class KeyboardModifierChangedPacket
    {
        public readonly ModifierKeys ModifierKeys;

        public KeyboardModifierChangedPacket(ModifierKeys modifierKeys)
        {
            ModifierKeys = modifierKeys;
        }
    }

    /// <summary>
    /// Prompting Manager
    /// 
    /// Workflow orchestration and even packet passing and handling
    /// 
    /// Since many components can (and do) freeze the Ui thread, prompting
    /// calls happen on a spearate thread than the BeginPrompt calls. This allows
    /// the dialog to appear on the ui, while allowing the messages to queue up and wait
    /// for the dialog to get off the screen.
    /// 
    /// Still, even though this class lives in Bus Logic and can violate W.P.F
    /// dependency, this is not the MVVM W.P.F thread.
    /// 
    /// The cancel path, at any time, is always on the same thread, so will never 
    /// conflict or race condition as would EndStep calls.
    /// 
    /// </summary>
    public class PromptingManager : GarsaliaLightVmBase, IPromptingManager
    {
        private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger(nameof(PromptingManager));

        private readonly GARSALIA.Core.NQueueAdvanced<object> _promptingQueue;

        private readonly GARSALIA.Core.EventManager<PromptingEvents> _eventManager;

        private IPromptWorkflow _currentWorkflow;

        private ModifierKeys _currentModifierKeys;

        public PromptingManager()
        {
            _eventManager = new GARSALIA.Core.EventManager<PromptingEvents>(PromptingEvents.Count);

            _promptingQueue = new GARSALIA.Core.NQueueAdvanced<object>(
                HandlePackets,
                $"PromptingQueue",
                new HashSet<System.Type> { typeof(MouseLoiterPacket) },
                false,
                ThreadPriority.Normal);
        }
        /// <summary>
        /// Runs on the prompting queue thread, in enqueue order, so the workflow only ever sees one
        /// packet at a time.
        /// </summary>
        private void HandlePackets(List<object> packets)
        {
            // process packets
            foreach (object packet in packets)
            {
                // Per-packet try keeps one failing packet from dropping the rest of the batch; the
                // failure is only logged.
                try
                {
                    switch (packet)
                    {
                        // when cancel is active, drop all packets because of possibility of active thread
                        // blocking on a delegate call through to ui thread.
                        // This pattern should never be found anywhere else in this offending queue
                        // and the fallout of dropping all queued events should be limited to cancelling dialogs
                        case BeginPromptPacket _ when _currentWorkflow?.BlockPromptSelection == true:
                            // Return, not break: the whole remaining batch is discarded, including
                            // any non-begin packets queued after it.
                            return;

                        // Handled after the guard above, so this case only sees a begin when
                        // selection blocking is off or no prompt is active.
                        case BeginPromptPacket bpp: HandleBeginPrompt(bpp.Prompt); break;

                        case PromptingSelectionChangedPacket selectionPacket:
                            try
                            {
                                _currentWorkflow?.OnSelection(selectionPacket.SelectedObjects, selectionPacket.DeselectedObjects, selectionPacket.SelectionSource, selectionPacket.GraphicalSelectionmethod);
                            }
                            catch
                            {
                                // Reached only if a workflow existed and threw, so it is non-null
                                // here; the step is cancelled with its event, then the error goes
                                // to the outer log.
                                _currentWorkflow.OnCancel(false);
                                throw;
                            }
                            break;

                        case BackupRequestedPacket _:
                            try
                            {
                                _currentWorkflow?.OnBackupRequested();
                            }
                            catch
                            {
                                // Same rule as the selection case: a failed step back cancels the
                                // whole workflow rather than leaving it half-stepped.
                                _currentWorkflow.OnCancel(false);
                                throw;
                            }
                            break;
                        // Queued behind earlier packets, so pending selection and hover events
                        // reach the step before it is asked to end.
                        case RequestEndPacket _: _currentWorkflow?.OnRequestCurrentStepEnd(); break;
                        case CancelPromptPacket _:
                            _currentWorkflow?.OnCancel(false);
                            break;

                        case MouseEnterPacket enterPacket:
                            _currentWorkflow?.OnHoverEnter(enterPacket.Item, enterPacket.Source);
                            break;
                        case MouseLoiterPacket loiterPacket:
                            _currentWorkflow?.OnHoverLoiter(loiterPacket.Item, loiterPacket.Source);
                            break;
                        case MouseLeavePacket leavePacket:
                            _currentWorkflow?.OnHoverLeave(leavePacket.Item);
                            break;
                        case UpdateCursorPacket updateCursorPacket:
                            _currentWorkflow?.UpdateCursor(updateCursorPacket.Prompt);
                            break;
                        case SetCursorPacket setCursorPacket:
                            _currentWorkflow?.SetCursor(setCursorPacket.DataTemplate);
                            break;
                        case IsSelectablePacket isSelectablePacket:
                            // Passes null when no prompt is active; Process then does nothing.
                            isSelectablePacket.Process(_currentWorkflow?.CurrentStep);
                            break;
                        case RevalidateSelectableItemsPacket _:
                            if (_currentWorkflow?.CurrentStep is SelectionStep step) step.ValidateSelectableItems();
                            break;
                        case KeyboardModifierChangedPacket modifierPacket:
                            // Stored even with no prompt running so the next modifier packet
                            // builds on the latest state.
                            _currentModifierKeys = modifierPacket.ModifierKeys;
                            if (_currentWorkflow?.CurrentStep is SelectionStep ss2) ss2.OnKeyboardModifierChanged();
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    logger.Error($"Unable to process packet {packet}.", ex);
                }
            }
        }

        // perform all packets for a  new prompt on prompting thread
        private void HandleBeginPrompt(IPromptWorkflow newPrompt)
        {
            // A null prompt is ignored and leaves any current prompt running.
            if (newPrompt == null)
                return;

            // The previous prompt is cancelled before replacement and without its cancel event, so
            // listeners get only the change event below.
            _currentWorkflow?.OnCancel(true); // cancel w/o event
            _currentWorkflow = newPrompt;
            // Modifier state is reset per prompt; keys held across the switch are not seen until
            // pressed again.
            _currentModifierKeys = ModifierKeys.None;

            // Fired after the field is set so handlers reading ActivePrompt see the new workflow.
            _eventManager.Fire(PromptingEvents.ActivePromptChanged);
            RaisePropertyChanged(nameof(PromptingActive));
            RaisePropertyChanged(nameof(ActivePrompt));

            // hide PolyselectToolDialogs
            UI.BusinessLogic.ViewModels.Base.GarsaliaLightVmBase.Aggregator.GetEvent<PolySelectModeCancel>().Publish(null);

            // Shortcuts are registered only outside unit tests; the same flag guards removal in
            // the end callback so the pushes and removes stay paired.
            if (!GARSALIA.Core.Globals.InUnitTest)
            {
                // non-queued push, deferred to primary thread instead (for now)
                KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new RequestEndPacket()), UI.Interfaces.UI.Key.Enter, UI.Interfaces.UI.ModifierKeys.None, true, false, true);
                KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new BackupRequestedPacket()), UI.Interfaces.UI.Key.Back, UI.Interfaces.UI.ModifierKeys.None, false, false, true);
                KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new CancelPromptPacket()), UI.Interfaces.UI.Key.Escape, UI.Interfaces.UI.ModifierKeys.None, false, false, true);

                // shortcuts available to any prompt--whether they honor them or not intent specific
                KeyboardShortcuts.ApplicationShortcuts.Push(() => { }, UI.Interfaces.UI.Key.Z, UI.Interfaces.UI.ModifierKeys.Control, false, false, true);
                KeyboardShortcuts.ApplicationShortcuts.Push(() => { }, UI.Interfaces.UI.Key.Y, UI.Interfaces.UI.ModifierKeys.Control, false, false, true);

                // catch-all modifier fallout plumbing
                RegisterModifierKeyShortcuts();
            }

            // The callback runs when the workflow ends; every shortcut pushed above must be
            // removed here with the same key, modifier and flag arguments or it stays registered.
            _currentWorkflow.Begin(() =>
            {
                if (!GARSALIA.Core.Globals.InUnitTest)
                {
                    KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.Enter, UI.Interfaces.UI.ModifierKeys.None, true, false);
                    KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.Back, UI.Interfaces.UI.ModifierKeys.None, false, false);
                    KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.Escape, UI.Interfaces.UI.ModifierKeys.None, false, false);

                    KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.Z, UI.Interfaces.UI.ModifierKeys.Control, false, false);
                    KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.Y, UI.Interfaces.UI.ModifierKeys.Control, false, false);

                    RemoveModifierKeyShortcuts();
                }
                _currentModifierKeys = ModifierKeys.None;

                (_currentWorkflow as System.IDisposable)?.Dispose();

                // Cleared after Dispose so PromptingActive turns false only once the workflow has
                // released its resources.
                _currentWorkflow = null;

                _eventManager.Fire(PromptingEvents.ActivePromptChanged);
                RaisePropertyChanged(nameof(PromptingActive));
                RaisePropertyChanged(nameof(ActivePrompt));
            });
        }

        // hack. figure out a way to notify the prompting manager of a change in modifier keys. this is
        // disgusting but its what we have for now.
        // a better way to do this going forward is to only register shortcuts for the modifier keys the prompt wants
        // and only listen to those keypresses.
        // the fallout then would be that when the shortcut viewmodel was removed, the control key or whatever
        // keys would be in a semi broken up state because part of the hash for the virtualkey would be missing
        // so we'd have to fire fake key pressed events to fix it.
        private void RegisterModifierKeyShortcuts()
        {
            // priority since they are revoked after, and shouldnt clobber out any other's set
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Shift)),
                UI.Interfaces.UI.Key.LeftShift, UI.Interfaces.UI.ModifierKeys.Shift, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Shift)),
                UI.Interfaces.UI.Key.RightShift, UI.Interfaces.UI.ModifierKeys.Shift, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Shift)),
                UI.Interfaces.UI.Key.LeftShift, UI.Interfaces.UI.ModifierKeys.None, false, true, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Shift)),
                UI.Interfaces.UI.Key.RightShift, UI.Interfaces.UI.ModifierKeys.None, false, true, false);

            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Control)),
                UI.Interfaces.UI.Key.LeftCtrl, UI.Interfaces.UI.ModifierKeys.Control, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Control)),
                UI.Interfaces.UI.Key.RightCtrl, UI.Interfaces.UI.ModifierKeys.Control, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Control)),
                UI.Interfaces.UI.Key.LeftCtrl, UI.Interfaces.UI.ModifierKeys.None, false, true, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Control)),
                UI.Interfaces.UI.Key.RightCtrl, UI.Interfaces.UI.ModifierKeys.None, false, true, false);

            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Alt)),
                UI.Interfaces.UI.Key.LeftAlt, UI.Interfaces.UI.ModifierKeys.Alt, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys | ModifierKeys.Alt)),
                UI.Interfaces.UI.Key.RightAlt, UI.Interfaces.UI.ModifierKeys.Alt, false, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Alt)),
                UI.Interfaces.UI.Key.LeftAlt, UI.Interfaces.UI.ModifierKeys.None, false, true, false);
            KeyboardShortcuts.ApplicationShortcuts.Push(() => _promptingQueue.Enqueue(new KeyboardModifierChangedPacket(_currentModifierKeys & ~ModifierKeys.Alt)),
                UI.Interfaces.UI.Key.RightAlt, UI.Interfaces.UI.ModifierKeys.None, false, true, false);
        }

        /// <summary>
        /// Must mirror RegisterModifierKeyShortcuts entry for entry, with matching key, modifier
        /// and release flag.
        /// </summary>
        private void RemoveModifierKeyShortcuts()
        {
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftShift, UI.Interfaces.UI.ModifierKeys.Shift, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightShift, UI.Interfaces.UI.ModifierKeys.Shift, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftShift, UI.Interfaces.UI.ModifierKeys.None, false, true);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightShift, UI.Interfaces.UI.ModifierKeys.None, false, true);

            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftCtrl, UI.Interfaces.UI.ModifierKeys.Control, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightCtrl, UI.Interfaces.UI.ModifierKeys.Control, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftCtrl, UI.Interfaces.UI.ModifierKeys.None, false, true);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightCtrl, UI.Interfaces.UI.ModifierKeys.None, false, true);

            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftAlt, UI.Interfaces.UI.ModifierKeys.Alt, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightAlt, UI.Interfaces.UI.ModifierKeys.Alt, false, false);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.LeftAlt, UI.Interfaces.UI.ModifierKeys.None, false, true);
            KeyboardShortcuts.ApplicationShortcuts.Remove(UI.Interfaces.UI.Key.RightAlt, UI.Interfaces.UI.ModifierKeys.None, false, true);
        }

        /// <summary>
        /// Read from other threads without locking while the prompting thread may be swapping it.
        /// </summary>
        public IPromptWorkflow ActivePrompt => _currentWorkflow;

        public bool PromptingActive => _currentWorkflow != null;

        public GARSALIA.Core.EventManager<PromptingEvents> EventManager => _eventManager;

        public ModifierKeys CurrentModifierKeys => _currentModifierKeys;

        // UI thread safe context
        public void SelectionChanged(ICollection<object> selectedObjects, ICollection<object> deselectedObjects, SelectionSource selectionSource, GARSALIA.Graphics.GraphicalSelectionMethod selMethod)
        {
            // Only enqueues, so the caller never blocks on workflow code; the collections are
            // referenced, not copied, and must not change afterwards.
            _promptingQueue.Enqueue(new PromptingSelectionChangedPacket(selectedObjects, deselectedObjects, selectionSource, selMethod));
        }

        public void UpdateCursor(string prompt)
        {
            _promptingQueue.Enqueue(new UpdateCursorPacket(prompt));
        }

        public void MouseEnter(object item, SelectionSource source)
        {
            _promptingQueue.Enqueue(new MouseEnterPacket(item, source));
        }

        public void MouseLoiter(object item, SelectionSource source)
        {
            // Loiter packets go to the queue's special type set given at construction, unlike the
            // other packets.
            _promptingQueue.Enqueue(new MouseLoiterPacket(item, source));
        }

        public void MouseLeave(object item)
        {
            _promptingQueue.Enqueue(new MouseLeavePacket(item));
        }

        /// <summary>
        /// Send the prompt to the manager. new prompts cancel any existing active prompts
        /// </summary>
        /// <param name="prompt"></param>
        public void BeginPrompt(IPromptWorkflow prompt)
        {
            // The switch happens later on the prompting thread, so ActivePrompt still shows the
            // old prompt right after this returns.
            _promptingQueue.Enqueue(new BeginPromptPacket(prompt));
        }

        public void IsSelectable(IToyViewModel vm)
        {
            _promptingQueue.Enqueue(new IsSelectablePacket(vm));
        }

        public void CancelPrompt()
        {
            _promptingQueue.Enqueue(new CancelPromptPacket());
        }

        public void RequestPromptStepEnd()
        {
            _promptingQueue.Enqueue(new RequestEndPacket());
        }

        public void RevalidateSelectableItems()
        {
            _promptingQueue.Enqueue(new RevalidateSelectableItemsPacket());
        }
        // to allow/force selection update to catch up prior to, for example, regenning cursor--was previously 60ms
         public void WaitForPromptQueueToCatchUp()
        {
            // Blocks the caller until queued packets are processed; calling it from the prompting
            // thread itself would wait on its own work.
            _promptingQueue.WaitForQueueToCatchUp();
        }

        protected override void OnDispose()
        {
            // The cancel is only queued; disposing the queue next may mean it never runs.
            if (PromptingActive)
                CancelPrompt();

            _promptingQueue.Dispose();
            _eventManager.Dispose();

            base.OnDispose();
        }
    } // end class
}
