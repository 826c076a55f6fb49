namespace GARSALIA.Core
{
    /// <summary>
    /// Named events (keyed by an enum value) with asynchronous handlers receiving a payload object; Fire awaits the handlers one after another.
    /// Disposing fires the dispose event given to the constructor and then drops all handlers.
    /// </summary>
    public class AsyncEventManager<T> : IDisposable
    {
        private readonly T _disposeEvent;
        private readonly List<KeyValuePair<T, Func<object, Task>>> _handlers = new List<KeyValuePair<T, Func<object, Task>>>();
        private readonly object _lock = new object();
        private bool _disposed;

        public AsyncEventManager(T disposeEvent)
        {
            _disposeEvent = disposeEvent;
        }

        /// <summary>Registers a handler for the event; disposing the returned token unregisters it.</summary>
        public IDisposable Register(T evt, Func<object, Task> handler)
        {
            var entry = new KeyValuePair<T, Func<object, Task>>(evt, handler);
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
        public async Task Fire(T evt, object parameter)
        {
            List<Func<object, Task>> handlers;
            lock (_lock)
            {
                handlers = _handlers.Where(h => EqualityComparer<T>.Default.Equals(h.Key, evt)).Select(h => h.Value).ToList();
            }
            foreach (var handler in handlers)
            {
                await handler(parameter);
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
            _ = Fire(_disposeEvent, null);
            lock (_lock)
            {
                _handlers.Clear();
            }
        }
    }
}
