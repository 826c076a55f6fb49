namespace GARSALIA.Core
{
    /// <summary>
    /// Helpers for IDisposable.
    /// </summary>
    public static class IDisposableExtensions
    {
        /// <summary>Wraps an action in an IDisposable that runs it once, on the first Dispose.</summary>
        public static IDisposable AsDisposable(this Action onDispose) => new ActionDisposable(onDispose);

        private sealed class ActionDisposable : IDisposable
        {
            private Action _onDispose;

            public ActionDisposable(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose() => Interlocked.Exchange(ref _onDispose, null)?.Invoke();
        }
    }
}
