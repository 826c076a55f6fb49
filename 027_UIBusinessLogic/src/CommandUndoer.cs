/*
 * Holds the undo history and exposes it as bindable commands, properties and maintenance calls.
 * UndoLast and Undo take the shared UiFunneler gate, pop items and hand each one to the
 * processInQueue delegate on a thread-pool task. UndoCommands instead removes chosen commands and
 * processes them on the caller's thread. The TrackChanges setting decides whether history is kept;
 * turning it off, or calling Clear, drops the history, deletes temporary files and forces a full
 * garbage collection. DoCommandQueueItem and RedoCommandQueueItem push new entries through
 * AddUndo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using Prism.Events;
using UI.Settings;
using UI.Settings.Base;
using TaskEx = System.Threading.Tasks.Task;

namespace UI.BusinessLogic
{
    /// <summary>
    ///  this is the holder for anything this is displayed in the command that undoes
    /// </summary>
    internal class CommandUndoer : ViewModelBase, ICommandUndoer
    {
        private readonly Action<UndoRedoStackItem> _processInQueue;
        private AsyncDelegateCommand _undoLast;
        private IAsyncCommand<object> _undoCmd;
        private bool _autoUpdate;
        /// <summary>
        /// Collection-changed events on the UI thread start switched off; AutoUpdate turns them
        /// back on.
        /// </summary>
        private readonly SafeObservableCollection<UndoRedoStackItem> _undos = new SafeObservableCollection<UndoRedoStackItem>() { NeverOnUiThread = false, ShutOffCollectionChangedEventsOnUiThread = true };
        

        public CommandUndoer(Action<UndoRedoStackItem> processInQueue)
        {
            _processInQueue = processInQueue;
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(MenuName));
        }

        public ICommandRedoer Redoer { get; set; }

        /// <summary>
        /// Localized prefix plus the description of the first item the collection enumerates.
        /// </summary>
        public string MenuName => $"{Strings.Undo_}{Undos.FirstOrDefault()?.Command?.Description}";

        public IAsyncCommand UndoLast => _undoLast ??
                                         (_undoLast = new AsyncDelegateCommand(async _ =>
                                         {
                                             var (allowed, whenDone) = UiFunneler.StartOperation();
                                             if (!allowed) return;
                                             // Called directly, so controls see CanUndo turn false
                                             // while the gate is held.
                                             RaiseChanges();
                                             try
                                             {
                                                 UndoRedoStackItem cmd = null;
                                                 if (!_undos.Any()) return;
                                                 cmd = _undos.Pop();
                                                 await TaskEx.Run(() => { _processInQueue(cmd); });
                                                 // The toast is shown only for an undoer that counts
                                                 // document changes and only when the undo raised no
                                                 // exception.
                                                 if (cmd.Command.LastException == null && AffectsDocumentCount)
                                                 {
                                                     ShowUndoToast(cmd.Command.Description);
                                                 }

                                             }
                                             finally
                                             {
                                                 whenDone();
                                                 RaiseChanges();
                                             }
                                         }, _ => CanUndo));

        /// <summary>
        /// Raises events directly on the calling thread; AddUndo, UndoCommands and Clear route it
        /// through UiFunneler.OnComplete so that it waits for a running operation to finish.
        /// </summary>
        public void RaiseChanges()
        {
            _undoLast.RaiseCanExecuteChangedOnUi();
            _undoCmd?.RaiseCanExecuteChangedOnUi();
            RaisePropertyChanged(nameof(CanUndo));
            RaisePropertyChanged(nameof(MenuName));
        }

        public bool TrackChanges
        {
            get => OverwriteSettingsProfile<ApplicationSettings>.Instance.TrackChanges;
            set
            {
                OverwriteSettingsProfile<ApplicationSettings>.Instance.TrackChanges = value;
                // Turning tracking off discards both histories, so Redoer must already be set.
                if (!value)
                {
                    Clear();
                    Redoer.Clear();
                }
            }
        }


        public IAsyncCommand<object> Undo =>
            _undoCmd ??
            (_undoCmd = new AsyncDelegateCommand<object>(async item =>
            {
                var (allowed, whenDone) = UiFunneler.StartOperation();
                if (!allowed) return;
                // An item not in the history releases the gate at once and returns, skipping the
                // change notifications.
                if (!_undos.Contains(item))
                {
                    whenDone();
                    return;
                }
                RaiseChanges();

                try
                {
                    if (item is null || !_undos.Any()) return;
                    UndoRedoStackItem current = null;
                    do
                    {
                        // Pops until the target item is processed or the history is empty: with
                        // the target as the third item popped, three undos run and only the target
                        // can raise a toast.
                        current = _undos.Pop();
                        await TaskEx.Run(() => _processInQueue(current));
                        if (current == item && current.Command.LastException == null && AffectsDocumentCount)
                            ShowUndoToast(current.Command.Description);
                    } while (current != item && _undos.Any());
                }
                finally
                {
                    whenDone();
                    RaiseChanges();
                }
            }, _ => CanUndo));

        /// <summary>
        /// False during any gated undo or redo, since the gate is shared static state.
        /// </summary>
        public bool CanUndo => !UiFunneler.InOperation && _undos.Any();

        /// <summary>
        /// Defaults to false here; it gates the undo toasts and the temporary-file cleanup on
        /// dispose and, through the queue items, changes to the document change count.
        /// </summary>
        public bool AffectsDocumentCount { get; set; }
        public void AddUndo(ICommandBase cmd)
        {

            // After disposal, new entries are ignored.
            if (_disposed) return;
            _undos.Push(new UndoRedoStackItem(true, cmd));
            UiFunneler.OnComplete(RaiseChanges);
        }

        public void UndoCommands(IEnumerable<ICommandBase> cmds)
        {
            if (cmds == null) return;
            // Null entries and commands that cannot be undone are skipped, and so is any command
            // with no entry in the history. Matching entries are processed synchronously and
            // without the UiFunneler gate.
            foreach (var cmd in cmds.Where(c => c?.CanUndo == true))
            {
                var item = _undos.FirstOrDefault(u => u.Command == cmd);
                if (item != null)
                {
                    _undos.Remove(item);
                    _processInQueue(item);
                }
            }
            UiFunneler.OnComplete(RaiseChanges);
        }

        public void Clear()
        {
            _undos.Clear();
            RaisePropertyChanged(nameof(MenuName));
            UiFunneler.OnComplete(RaiseChanges);
            RemoveTemporaryFiles();
            Facade.ViewModelManager.ReleaseFossilizedLookups();
            // Once the history is dropped, this requests large object heap compaction for the next
            // blocking collection. It then forces a full, blocking, compacting collection and
            // waits for finalizers.
            System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true);
            GC.WaitForPendingFinalizers();

        }

        public void RemoveTemporaryFiles()
        {
            // Skipped in unit tests. Deletes only files directly in the temporary directory; a
            // file that cannot be deleted is left in place and the loop moves on.
            if (Globals.InUnitTest) return;
            var item = new System.IO.DirectoryInfo(Globals.TemporaryFileDirectory);
            foreach (var file in item.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch {}
            }
            

        }
        public IList<UndoRedoStackItem> Undos => _undos;

        public bool AutoUpdate
        {
            get => _autoUpdate;
            set
            {
                if (value == _autoUpdate) return;
                _autoUpdate = value;
                RaisePropertyChanged(nameof(AutoUpdate));
                // Collection-changed events on the UI thread flow only while AutoUpdate is true.
                _undos.ShutOffCollectionChangedEventsOnUiThread = !value;
            }
        }

        private void ShowUndoToast(string commandDescription)
        {
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload
            {
                ToastIcon = "InfoIcon",
                ToastTitle = string.Format(CommandStrings.Undo_Toast, commandDescription),
                ToastDuration = TimeSpan.FromSeconds(2)
            });
        }


        protected override void OnDispose()
        {
            // Only an undoer that counts document changes removes the temporary files on dispose.
            if (AffectsDocumentCount)
            {
                RemoveTemporaryFiles();
            }

            base.OnDispose();
        }
    }
}
