using System;

using UI.Interfaces;

namespace SA.ViewModel
{
    /// <summary>
    /// Holds startup progress and text until the splash callbacks are attached, so no early update
    /// is lost.
    /// </summary>
    public class LoadStatusObject : ISplashScreenStatus
    {
        private readonly object _statusLock = new object();

        private Action<double> _updateProgress;

        public Action<double> UpdateProgress
        {
            get => _updateProgress;
            set
            {
                _updateProgress = value;
                lock (_statusLock)
                {
                    // Attaching the callback replays the current progress at once, so a late
                    // splash still shows where startup is.
                    _updateProgress.Invoke(_status);
                }
            }
        }

        private Action<string> _setInitializeString;

        public Action<string> SetInitializeString
        {
            set
            {
                _setInitializeString = value;
                // The latest status text is replayed the same way when this callback is attached.
                _setInitializeString.Invoke(_initializeString);
            }
        }
        
        private double _status;

        public double Status
        {
            get { lock (_statusLock) { return _status; } }
            set
            {
                lock (_statusLock)
                {
                    // Only the value is locked; the callback runs outside the lock so a slow UI
                    // call doesn't block readers.
                    _status = value;
                }
                // null-cond is sufficient as the object returned by Action/Lambda cannot be null...
                _updateProgress?.Invoke(value);

                // free _update_progress if we are done initializing...
                if (value >= 100)
                {
                    // At 100 or more, both callbacks are dropped so the splash can be released;
                    // later updates are only stored.
                    _updateProgress = null;
                    _setInitializeString = null;
                }
            }
        }

        private string _initializeString;

        public string InitializeString
        {
            set
            {
                _initializeString = value;
                _setInitializeString?.Invoke(_initializeString); // Don't need to lock because we don't really depend ever on this variable when we wish to display it.
            }
        }
    }
}
