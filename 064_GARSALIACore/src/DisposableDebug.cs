/*
 * Logs an entry line with the name and optional state when built, and an exit line with elapsed
 * milliseconds on the first Dispose. The stopwatch starts at field initialization, just before the
 * constructor logs. With a null logger nothing is written.
 */
using System.Diagnostics;
using GARSALIA.Logging;

namespace GARSALIA.Core
{
    /// <summary>
    /// Like <see cref="DisposableTrace"/>, but logs entry to and exit from the scope at debug level.
    /// </summary>
    public sealed class DisposableDebug : IDisposable
    {
        private readonly ILogIt _logger;
        private readonly Func<string> _state;
        private readonly string _name;
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private bool _disposed;

        public DisposableDebug(ILogIt logger, Func<string> state, string name)
        {
            _logger = logger;
            _state = state;
            _name = name;
            _logger?.Debug("-> " + _name + Describe());
        }

        /// <summary>
        /// The state function runs at each end, so the exit line shows the state at exit.
        /// </summary>
        private string Describe() => _state == null ? string.Empty : " [" + _state() + "]";

        public void Dispose()
        {
            // Later Dispose calls log nothing.
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _logger?.Debug("<- " + _name + " (" + _watch.ElapsedMilliseconds + " ms)" + Describe());
        }
    }
}
