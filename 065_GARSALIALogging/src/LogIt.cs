/*
 * Adapts the logging interface to NLog: one NLog logger is fetched by name at construction, and
 * each level method forwards to the NLog method of the same level.
 */
using System;
using NLog;

namespace GARSALIA.Logging
{
    /// <summary>
    /// An <see cref="ILogIt"/> that writes to the NLog logger of the same name.
    /// </summary>
    public class LogIt : ILogIt
    {
        private readonly NLog.Logger _logger;

        public LogIt(string name)
        {
            // NLog's LogManager returns its logger for this name, so two LogIt objects with the
            // same name write to the same targets.
            _logger = LogManager.GetLogger(name);
        }

        public string Name => _logger.Name;

        /// <summary>
        /// NLog takes the exception first, then the message.
        /// </summary>
        public void Trace(string message, Exception exception = null) => _logger.Trace(exception, message);

        public void Debug(string message, Exception exception = null) => _logger.Debug(exception, message);

        public void Info(string message, Exception exception = null) => _logger.Info(exception, message);

        public void Warn(string message, Exception exception = null) => _logger.Warn(exception, message);

        public void Error(string message, Exception exception = null) => _logger.Error(exception, message);

        public void Fatal(string message, Exception exception = null) => _logger.Fatal(exception, message);
    }
}
