using System.Collections.Concurrent;

namespace GARSALIA.Logging
{
    /// <summary>
    /// The program's logger factory: one <see cref="LogIt"/> per name, logging through NLog.
    /// </summary>
    public class LogItFactory : ILogItFactory
    {
        private readonly ConcurrentDictionary<string, ILogIt> _loggers = new ConcurrentDictionary<string, ILogIt>();

        public static ILogItFactory Instance { get; } = new LogItFactory();

        public ILogIt GetLogger(string name) => _loggers.GetOrAdd(name ?? string.Empty, n => new LogIt(n));
    }
}
