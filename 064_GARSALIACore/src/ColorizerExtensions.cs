/*
 * Turns a colour map's two events into observables by storing delegates that attach and detach a
 * handler. The event is untouched until Subscribe, which attaches a fresh handler forwarding each
 * EventArgs to OnNext. The returned subscription detaches that same handler. Observers only ever
 * get OnNext, never OnCompleted or OnError.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// The change events of a colour map as observables.
    /// </summary>
    public static class ColorizerExtensions
    {
        /// <summary>Pushes when the stop values change.</summary>
        public static IObservable<EventArgs> ObserveStopValueChanges(this IColorizer colorizer) =>
            new EventObservable(h => colorizer.StopsChanged += h, h => colorizer.StopsChanged -= h);

        /// <summary>Pushes when only the stop colours change.</summary>
        public static IObservable<EventArgs> ObserveStopColorChanges(this IColorizer colorizer) =>
            new EventObservable(h => colorizer.ColorChanged += h, h => colorizer.ColorChanged -= h);

        private sealed class EventObservable : IObservable<EventArgs>
        {
            private readonly Action<EventHandler> _add;
            private readonly Action<EventHandler> _remove;

            public EventObservable(Action<EventHandler> add, Action<EventHandler> remove)
            {
                _add = add;
                _remove = remove;
            }

            public IDisposable Subscribe(IObserver<EventArgs> observer)
            {
                // Each subscriber gets its own handler, so disposing one subscription leaves the
                // others attached.
                EventHandler handler = (_, e) => observer.OnNext(e);
                _add(handler);
                return new Subscription(() => _remove(handler));
            }
        }

        private sealed class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe) => _unsubscribe = unsubscribe;

            /// <summary>
            /// The action is cleared after its first run, so a second Dispose removes nothing more.
            /// </summary>
            public void Dispose()
            {
                _unsubscribe?.Invoke();
                _unsubscribe = null;
            }
        }
    }
}
