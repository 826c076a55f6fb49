/*
 * Acts as a CAD import progress and cancellation view model. Callers read CancelToken or call
 * Cancel, the importer sets Completed as a percentage, and the view binds to FileName, Completed
 * and IndeterminateProgress through property-changed notifications. Once Completed reaches 100, a
 * one-shot ten-second timer switches the display to indeterminate progress.
 */
using System.Composition;
using System.Threading;
using System.Timers;
using GARSALIA.CAD;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Dialogs;
using Timer = System.Timers.Timer;

namespace UI.BusinessLogic.Helpers
{
    [Export]
    [Export(typeof(ICADImportListener))]
    public class CadImportListener : GarsaliaLightVmBase, ICADImportListener, IUpdateProgressViewModel
    {
        string fileName;

        public CadImportListener()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            CancelToken = _cancellationTokenSource.Token;
        }

        public CadImportListener(CancellationToken token)
        {
            // With a linked source, cancelling the outer token also cancels CancelToken, while
            // Cancel here leaves the outer token untouched.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            CancelToken = _cancellationTokenSource.Token;
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                fileName = value; 
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Starts signaled, so a wait on it returns at once until something resets it.
        /// </summary>
        public ManualResetEvent CompletedEvent { get; } = new ManualResetEvent(true);

        readonly CancellationTokenSource _cancellationTokenSource;
        public CancellationToken CancelToken { get; }

        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        int _completed;
        public int Completed
        {
            get { return _completed; }
            set
            {
                // This check runs before the equality test, so setting 100 again still starts a
                // timer. For example, Completed = 100 makes IndeterminateProgress true about 10000
                // ms later.
                if (value >= 100)
                {
                    StartIndeterminateTimer();
                }

                if (value == _completed) return;

                _completed = value;
                RaisePropertyChanged("Completed");
            }
        }
        private Timer _maxProgressTimer;

        private void StartIndeterminateTimer()
        {
            // AutoReset false makes it fire once, and Elapsed runs on a thread-pool thread.
            _maxProgressTimer = new Timer(10000) { AutoReset = false };
            _maxProgressTimer.Elapsed += MaxProgressTimerOnElapsed;
            _maxProgressTimer.Enabled = true;
        }

        private void MaxProgressTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            IndeterminateProgress = true;
        }

        private bool _indeterminateProgress;
        public bool IndeterminateProgress
        {
            get { return _indeterminateProgress; }
            set
            {
                if (_indeterminateProgress == value) return;

                _indeterminateProgress = value;
                // Any change of the flag stops and disposes the pending timer.
                _maxProgressTimer?.Stop();
                _maxProgressTimer?.Dispose();
                RaisePropertyChanged("IndeterminateProgress");
            }
        }

        public void UpdateProgress(ulong count, ulong total)
        {
        }

        protected override void OnDispose()
        {
            CompletedEvent.Dispose();
            _cancellationTokenSource.Dispose();

            base.OnDispose();
        }
    }
}
