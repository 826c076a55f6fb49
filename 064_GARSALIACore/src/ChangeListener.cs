namespace GARSALIA.Core
{
    /// <summary>
    /// Collapses bursts of change marks: after <see cref="MarkChanged"/> the callback runs once, on a
    /// pool thread, when the interval has passed; marks made meanwhile are served by that same call
    /// or, if they come while it runs, by one more.
    /// </summary>
    public sealed class ChangeListener : IDisposable
    {
        private readonly Action _onChanged;
        private readonly System.Threading.Timer _timer;
        private readonly int _intervalMs;
        private readonly object _lock = new object();
        private bool _scheduled;
        private bool _disposed;

        public ChangeListener(Action onChanged, uint intervalMs = 100u)
        {
            _onChanged = onChanged;
            _intervalMs = (int)intervalMs;
            _timer = new System.Threading.Timer(_ => Elapsed());
        }

        public void MarkChanged()
        {
            lock (_lock)
            {
                if (_disposed || _scheduled)
                {
                    return;
                }
                _scheduled = true;
                _timer.Change(_intervalMs, Timeout.Infinite);
            }
        }

        private void Elapsed()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _scheduled = false;
            }
            _onChanged();
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
            }
            _timer.Dispose();
        }
    }
}
