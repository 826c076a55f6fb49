using System.Diagnostics;
using GARSALIA.Logging;

namespace GARSALIA.Core
{
    /// <summary>
    /// Traces entry to and exit from a scope (use with <c>using</c>), with optional state text
    /// logged at both ends and the time spent.
    /// </summary>
    public sealed class DisposableTrace : IDisposable
    {
        private readonly ILogIt _logger;
        private readonly Func<string> _state;
        private readonly string _name;
        private readonly Stopwatch _watch = Stopwatch.StartNew();
        private bool _disposed;

        public DisposableTrace(ILogIt logger, Func<string> state, string name)
        {
            _logger = logger;
            _state = state;
            _name = name;
            _logger?.Trace("-> " + _name + Describe());
        }

        private string Describe() => _state == null ? string.Empty : " [" + _state() + "]";

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _logger?.Trace("<- " + _name + " (" + _watch.ElapsedMilliseconds + " ms)" + Describe());
        }
    }
}
