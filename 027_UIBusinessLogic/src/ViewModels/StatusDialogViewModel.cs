/*
 * Backs a status and progress dialog that can appear after a delay, so short operations never show
 * it. The constructor fills in default status and progress updaters. It then either shows the
 * dialog at once or starts a one-shot timer whose callback shows it only if the dialog is not yet
 * disposed. Completed closes and disposes, which also stops the timer. The cancel command turns
 * itself off after the first click, posts a cancelling status and invokes the cancel action.
 */
using System;
using System.Composition;
using System.Timers;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels
{
    [Export]
    public class StatusDialogViewModel : ViewBoss
    {
        private readonly Guid _blockerID = Guid.NewGuid();

        public Action OnCancel { get; set; }
        /// <summary>
        /// Cancel is offered only when a cancel action was supplied.
        /// </summary>
        public bool IsCancelable => OnCancel != null;
        public IUpdateProgressViewModel ProgressUpdater { get; protected set; }
        public StatusUpdater StatusUpdater { get; protected set; }

        private AsyncDelegateCommand _onCancelClicked;
        private System.Timers.Timer _showTimer;

        //---------------------------------------------------------------------
        /// <summary>
        /// Initializes timer that is used to delay showing a status bar during small operations
        /// </summary>
        //---------------------------------------------------------------------
        void InitializeAndStartTimer(int delay)
        {
            _showTimer = new System.Timers.Timer(delay);
            _showTimer.AutoReset = false;// One time after initial delay
            _showTimer.Elapsed += CheckToShowAfterDelay;
            _showTimer.Enabled = true;
        }

        public StatusDialogViewModel(IProgressDialogBehavior dialogBehavior,
            StatusUpdater statusObject = null,
            IUpdateProgressViewModel progressUpdater = null,
            Action cancelAction = null)
            : base(new WindowParameters(null, dialogBehavior.IsModal, null, false, false), null, false, false, false, false, null)
        {
            // In unit tests the constructor stops here, leaving both updaters null and nothing
            // shown.
            if (Globals.InUnitTest) return;

            StatusUpdater = statusObject ?? new StatusUpdater(dialogBehavior);
            ProgressUpdater = progressUpdater ?? new ProgressUpdater();
            OnCancel = cancelAction;

            // Example: a delay of 500 shows the dialog 500 ms later unless it has been disposed by
            // then; 0 or less shows it immediately.
            if (dialogBehavior.DialogStartDelayMs > 0)
            {
                InitializeAndStartTimer(dialogBehavior.DialogStartDelayMs);
            }
            else
            {
                ShowAndForget();
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// Shows dialog if still not disposed
        /// </summary>
        //---------------------------------------------------------------------
        private void CheckToShowAfterDelay(object source, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so disposal can happen before this runs; the
            // check keeps a finished operation from showing its dialog.
            if (!_disposed)
            {
                ShowAndForget();
            }
        }

        protected override void OnDispose()
        {
            // Stop timer if exists
            _showTimer?.Stop();
            _showTimer?.Dispose();

            // Closing here also covers disposal that did not come through Completed.
            ForceClose();
            base.OnDispose();
        }

        public void Completed()
        {
            ForceClose();
            this.Dispose();
        }

        public void UpdateStatus(string header, string message)
        {
            StatusUpdater.Update(header, message);
        }
        public void UpdateStatus(string message)
        {
            StatusUpdater.Update(message);
        }

        public void UpdateProgress(ulong count, ulong total)
        {
            if (ProgressUpdater == null)
            {
                // Creates an updater on demand, as after the unit-test early return, and announces
                // it so bindings attach to the new object.
                ProgressUpdater = new ProgressUpdater();
                RaisePropertyChanged(nameof(ProgressUpdater));
            }
            ProgressUpdater.UpdateProgress(count, total);
        }

        public ICommand OnCancelClicked
        {
            get
            {
                if (_onCancelClicked == null)
                {
                    // Captured by both lambdas: after the first click CanExecute turns false, so
                    // cancel cannot run twice.
                    var cancelling = false;
                    _onCancelClicked = new AsyncDelegateCommand(async _ =>
                    {
                        cancelling = true;
                        // Tells the UI at once so the button is disabled while the cancel action
                        // runs.
                        _onCancelClicked.RaiseCanExecuteChangedOnUi();
                        UpdateStatus(Strings.CancellingOperation);
                        if (OnCancelClicked != null)
                        {
                            OnCancel?.Invoke();
                        }
                        else
                        {
                            ForceClose();
                        }
                    }, _ => IsCancelable && !cancelling);
                }
                return _onCancelClicked;
            }
        }
    }
}
