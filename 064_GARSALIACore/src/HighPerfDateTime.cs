using System.Diagnostics;

namespace GARSALIA.Core
{
    /// <summary>
    /// Clock with Stopwatch resolution: the system time read once, advanced by a Stopwatch.
    /// </summary>
    public static class HighPerfDateTime
    {
        private static readonly DateTime _startUtc = DateTime.UtcNow;
        private static readonly Stopwatch _watch = Stopwatch.StartNew();

        public static DateTime UtcNow => _startUtc + _watch.Elapsed;
    }
}
