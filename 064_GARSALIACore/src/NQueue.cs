using GARSALIA.Logging;

namespace GARSALIA.Core
{
    /// <summary>
    /// A packet queue with its own worker thread. Enqueue returns at once; the worker hands all
    /// packets waiting at that moment to the handler as one batch, in enqueue order.
    /// </summary>
    public class NQueue<T> : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Thread _thread;
        private readonly ILogIt _logger;
        private List<T> _pending = new List<T>();
        private Action<List<T>> _handler;
        private bool _paused;
        private bool _busy;
        private bool _disposed;

        /// <param name="handler">Batch handler; may be null and set later with <see cref="SetHandler"/>.</param>
        public NQueue(Action<List<T>> handler, string name, ThreadPriority priority = ThreadPriority.Normal)
        {
            _handler = handler;
            Name = name;
            _logger = LogItFactory.Instance.GetLogger(nameof(NQueue<T>));
            _thread = new Thread(Run) { Name = name, IsBackground = true, Priority = priority };
            _thread.Start();
        }

        public string Name { get; }

        /// <summary>Sets the batch handler; waiting packets are dispatched to it.</summary>
        public void SetHandler(Action<List<T>> handler)
        {
            lock (_lock)
            {
                _handler = handler;
                Monitor.PulseAll(_lock);
            }
        }

        public void Enqueue(T packet)
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                AddPending(_pending, packet);
                Monitor.PulseAll(_lock);
            }
        }

        public void Enqueue(IEnumerable<T> packets)
        {
            var list = packets.ToList();
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                foreach (var packet in list)
                {
                    AddPending(_pending, packet);
                }
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Adds a packet to the waiting list; called under the queue lock.</summary>
        protected virtual void AddPending(List<T> pending, T packet)
        {
            pending.Add(packet);
        }

        /// <summary>Drops waiting packets that are instances of the type.</summary>
        public void RemovePacketsOfType(Type type)
        {
            lock (_lock)
            {
                _pending.RemoveAll(p => type.IsInstanceOfType(p));
            }
        }

        public bool HasQueuedItems()
        {
            lock (_lock)
            {
                return _pending.Count > 0;
            }
        }

        /// <summary>True when the given managed thread is this queue's worker thread.</summary>
        public bool IsExecutingOnThread(int managedThreadId) => _thread.ManagedThreadId == managedThreadId;

        /// <summary>Holds dispatching; packets keep being queued until <see cref="Resume"/>.</summary>
        public void Pause()
        {
            lock (_lock)
            {
                _paused = true;
            }
        }

        public void Resume()
        {
            lock (_lock)
            {
                _paused = false;
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>
        /// Blocks until the running batch is done and no dispatchable packet waits (a paused queue or
        /// one without handler only finishes its running batch). Returns at once on the worker thread.
        /// </summary>
        public void WaitForQueueToCatchUp()
        {
            if (Thread.CurrentThread == _thread)
            {
                return;
            }
            lock (_lock)
            {
                while (!_disposed && (_busy || (_pending.Count > 0 && CanDispatch)))
                {
                    Monitor.Wait(_lock);
                }
            }
        }

        private bool CanDispatch => !_paused && _handler != null;

        private void Run()
        {
            while (true)
            {
                List<T> batch;
                Action<List<T>> handler;
                lock (_lock)
                {
                    while (!_disposed && (_pending.Count == 0 || !CanDispatch))
                    {
                        Monitor.Wait(_lock);
                    }
                    if (_disposed)
                    {
                        return;
                    }
                    batch = _pending;
                    _pending = new List<T>();
                    handler = _handler;
                    _busy = true;
                }
                try
                {
                    handler(batch);
                }
                catch (Exception ex)
                {
                    _logger.Error(Name + ": packet handler failed, " + ex.Message, ex);
                }
                finally
                {
                    lock (_lock)
                    {
                        _busy = false;
                        Monitor.PulseAll(_lock);
                    }
                }
            }
        }

        /// <summary>Stops the worker; waiting packets are dropped.</summary>
        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                _pending.Clear();
                Monitor.PulseAll(_lock);
            }
            if (Thread.CurrentThread != _thread)
            {
                _thread.Join();
            }
        }
    }
}
