/*
 * Holds the redo history and exposes it as bindable commands and properties. Items popped from the
 * thread-safe list are handed to the processInQueue delegate on a thread-pool task: RedoLast takes
 * one item, and Redo takes items until it reaches a chosen one. Both commands first take the
 * shared UiFunneler gate, so only one undo or redo runs at a time. They refresh command state
 * through RaiseChanges once the gate is released. UndoCommandQueueItem fills the history through
 * AddRedo, and Clear empties it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using GARSALIA.Core;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using Prism.Events;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using TaskEx = System.Threading.Tasks.Task;


namespace UI.BusinessLogic
{
    /// <summary>
    ///  this is the holder for anything this is displayed in the command that undoes
    /// </summary>
    internal class CommandRedoer : ViewModelBase, ICommandRedoer
    {
        private readonly Action<UndoRedoStackItem> _processInQueue;
        private AsyncDelegateCommand _redoLast;
        private IAsyncCommand<UndoRedoStackItem> _redoCmd;
        /// <summary>
        /// Filled by AddRedo and emptied by Clear or by the two redo commands popping items.
        /// </summary>
        private GarsaliaThreadSafeList<UndoRedoStackItem> _redos = new GarsaliaThreadSafeList<UndoRedoStackItem>();

        /// <summary>
        /// Defaults to true; UndoCommandQueueItem reads it to decide whether an undo decrements the
        /// document change count.
        /// </summary>
        public bool AffectsDocumentCount { get; set; } = true;

        public CommandRedoer(Action<UndoRedoStackItem> processInQueue)
        {
            _processInQueue = processInQueue;
        }

        public ICommandUndoer Undoer { get; set; }

        /// <summary>
        /// Built from a localized prefix and the description of the first item the list enumerates;
        /// the description part is empty when there are no redos.
        /// </summary>
        public string MenuName => $"{Strings.Redo_}{Redos.FirstOrDefault()?.Command?.Description}";

        public IAsyncCommand RedoLast => _redoLast ??
                                         (_redoLast = new AsyncDelegateCommand(async _ =>
                                         {
                                             var (allowed, whenDone) = UiFunneler.StartOperation();
                                             if (!allowed) return;

                                             // Raised directly rather than through RaiseChanges,
                                             // so bound controls see CanRedo turn false while the
                                             // gate is held.
                                             _redoLast.RaiseCanExecuteChangedOnUi();
                                             _redoCmd?.RaiseCanExecuteChangedOnUi();
                                             try
                                             {
                                                 UndoRedoStackItem cmd = null;
                                                 if (!_redos.Any()) return;
                                                 cmd = _redos.Pop();
                                                 // Runs on the thread pool so the UI thread is not
                                                 // blocked while the queue processes the item.
                                                 await TaskEx.Run(() => { _processInQueue(cmd); });
                                                 if (cmd.Command.LastException == null)
                                                     ShowRedoToast(cmd.Command.Description);
                                             }
                                             finally
                                             {
                                                 // The gate is released before RaiseChanges so its
                                                 // notifications run at once instead of being queued
                                                 // by UiFunneler.OnComplete.
                                                 whenDone();
                                                 RaiseChanges();
                                             }
                                         }, _ => CanRedo));

        public IAsyncCommand<UndoRedoStackItem> Redo => _redoCmd ??
                                          (_redoCmd = new AsyncDelegateCommand<UndoRedoStackItem>(async item =>
                                          {
                                              var (allowed, whenDone) = UiFunneler.StartOperation();
                                              if(!allowed) return;

                                              // The gate is already held here, so
                                              // UiFunneler.OnComplete queues these notifications
                                              // until whenDone runs.
                                              RaiseChanges();
                                              try
                                              {
                                                  // An item not in the list returns here without
                                                  // popping anything, so the loop below stops at its
                                                  // target.
                                                  if (item is null || !_redos.Any() || !_redos.Contains(item)) return;
                                                  UndoRedoStackItem currentItem = null;
                                                  // Only items still in the stack are redone down to;
                                                  // others return above without popping.
                                                  do
                                                  {
                                                      // Every item popped before the target is redone too:
                                                      // with the target as the third item popped, three
                                                      // items are processed and only the target can show a
                                                      // toast. A failed item does not stop the loop.
                                                      currentItem = _redos.Pop();
                                                      await TaskEx.Run(() => { _processInQueue(currentItem); });
                                                      if (currentItem == item && currentItem.Command.LastException == null)
                                                          ShowRedoToast(currentItem.Command.Description);
                                                  } while (currentItem != item);
                                              }
                                              finally
                                              {
                                                  whenDone();
                                                  RaiseChanges();
                                              }
                                          }));

        public void RaiseChanges()
        {
            UiFunneler.OnComplete(() =>
            {
                _redoLast.RaiseCanExecuteChangedOnUi();
                _redoCmd?.RaiseCanExecuteChangedOnUi();
                RaisePropertyChanged(nameof(CanRedo));
                RaisePropertyChanged(nameof(MenuName));
            });
        }

        /// <summary>
        /// While any undo or redo holds the shared gate, redo is disabled even if items remain.
        /// </summary>
        public bool CanRedo => !UiFunneler.InOperation && _redos.Any();
        public void AddRedo(ICommandBase cmd)
        {
            // Pushed with false, where CommandUndoer.AddUndo pushes true.
            _redos.Push(new UndoRedoStackItem(false, cmd));
            RaiseChanges();
        }

        public void Clear()
        {
            _redos.Clear();
            RaiseChanges();
        }

        public IList<UndoRedoStackItem> Redos => _redos;

        /// <summary>
        /// Shows a two-second info toast that names the redone command through the localized
        /// Redo_Toast format.
        /// </summary>
        private static void ShowRedoToast(string commandDescription)
        {
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload
            {
                ToastIcon = "InfoIcon",
                ToastTitle = string.Format(CommandStrings.Redo_Toast, commandDescription),
                ToastDuration = TimeSpan.FromSeconds(2)
            });
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            // MenuName starts with a localized string, so it must be re-read after a culture
            // change.
            RaisePropertyChanged(nameof(MenuName));
        }

    }
}
