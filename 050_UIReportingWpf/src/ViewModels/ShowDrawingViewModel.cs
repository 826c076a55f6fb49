/*
 * Window view model that shows one drawing through an inner DrawingViewModel, optionally closing
 * itself after a timeout. LoadFromToy starts the optional one-shot timer and then loads the
 * drawing, and the timer or the user runs Accept, which stops the timer and closes the window.
 */
using System;
using System.Composition;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;

namespace UI.Reporting.Wpf.ViewModels
{
    [Export(typeof(IShowDrawingViewModel))]
    public class ShowDrawingViewModel : ViewBoss,
        IShowDrawingViewModel
    {
        private Func<string> _title;

        public DrawingViewModel DrawingViewModel { get; }

        public ShowDrawingViewModel() : base(new WindowParameters(null, true, null), null)
        {
            DrawingViewModel = new DrawingViewModel();
        }


        private AsyncDelegateCommand _accept;
        private System.Timers.Timer _timer;


        public void LoadFromToy(DrawingToy toy, (bool timeout, double timeSeconds) dialogTimeout, bool readOnly = false)
        {
            if (dialogTimeout.timeout)
            {
                // The timeout is given in seconds and the timer takes milliseconds, so 2.5 seconds
                // gives 2500; with AutoReset off it fires once.
                _timer = new System.Timers.Timer(dialogTimeout.timeSeconds * 1000)
                {
                    AutoReset = false
                };
                // Runs on a timer thread, not the UI thread.
                _timer.Elapsed += (sender, args) => Accept.Execute(null);
                _timer.Start();
            }

            DrawingViewModel.LoadFromToy(toy, readOnly);
        }

        public void SetTitle(Func<string> titleString)
        {
            _title = titleString;
        }

        /// <summary>
        /// Shortcut for a successful dialog result
        /// </summary>
        public IAsyncCommand Accept
            => _accept ??= new AsyncDelegateCommand(async _ =>
            {
                // Stopping the timer keeps a pending timeout from running Accept a second time
                // after a manual accept.
                _timer?.Stop();
                ForceClose();
            });

        protected override void OnDispose()
        {
            _timer?.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// SetTitle must have been called before the title is read, and the delegate is invoked on
        /// every read.
        /// </summary>
        public override string Title => _title.Invoke();
    }
}
