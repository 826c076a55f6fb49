namespace GARSALIA.Core
{
    /// <summary>
    /// Named events (keyed by an enum value) with parameterless handlers.
    /// Disposing fires the dispose event given to the constructor and then drops all handlers.
    /// </summary>
    public class EventManager<T> : IDisposable
    {
        private readonly T _disposeEvent;
        private readonly List<KeyValuePair<T, Action>> _handlers = new List<KeyValuePair<T, Action>>();
        private readonly object _lock = new object();
        private bool _disposed;

        public EventManager(T disposeEvent)
        {
            _disposeEvent = disposeEvent;
        }

        /// <summary>Registers a handler for the event; disposing the returned token unregisters it.</summary>
        public IDisposable Register(T evt, Action handler)
        {
            var entry = new KeyValuePair<T, Action>(evt, handler);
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
        public void Fire(T evt)
        {
            List<Action> handlers;
            lock (_lock)
            {
                handlers = _handlers.Where(h => EqualityComparer<T>.Default.Equals(h.Key, evt)).Select(h => h.Value).ToList();
            }
            foreach (var handler in handlers)
            {
                handler();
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
            Fire(_disposeEvent);
            lock (_lock)
            {
                _handlers.Clear();
            }
        }
    }
}
