namespace GARSALIA.Core
{
    /// <summary>
    /// Named events (keyed by an enum value) whose handlers receive a payload object.
    /// Disposing fires the dispose event given to the constructor and then drops all handlers.
    /// </summary>
    public class EventManagerWithParameter<T> : IDisposable
    {
        private readonly T _disposeEvent;
        private readonly List<KeyValuePair<T, Action<object>>> _handlers = new List<KeyValuePair<T, Action<object>>>();
        private readonly object _lock = new object();
        private bool _disposed;

        public EventManagerWithParameter(T disposeEvent)
        {
            _disposeEvent = disposeEvent;
        }

        /// <summary>Registers a handler for the event; disposing the returned token unregisters it.</summary>
        public IDisposable Register(T evt, Action<object> handler)
        {
            var entry = new KeyValuePair<T, Action<object>>(evt, handler);
            lock (_lock)
            {
                if (!_disposed)
                {
                    _handlers.Add(entry);
                }
            }
            return IDisposableExtensions.AsDisposable(() =>
            {
                lock (_lock)
                {
                    _handlers.Remove(entry);
                }
            });
        }

        /// <summary>Calls the handlers registered for the event, in registration order.</summary>
        public void Fire(T evt, object parameter)
        {
            List<Action<object>> handlers;
            lock (_lock)
            {
                handlers = _handlers.Where(h => EqualityComparer<T>.Default.Equals(h.Key, evt)).Select(h => h.Value).ToList();
            }
            foreach (var handler in handlers)
            {
                handler(parameter);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
            }
            Fire(_disposeEvent, null);
            lock (_lock)
            {
                _handlers.Clear();
            }
        }
    }
}
