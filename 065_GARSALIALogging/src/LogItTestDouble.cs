/*
 * Test logger that turns each call into one text line of level, message and exception message,
 * appended in call order to Messages; nothing is written elsewhere.
 */
using System;
using System.Collections.Generic;

namespace GARSALIA.Logging
{
    /// <summary>
    /// A logger that keeps what it is given in <see cref="Messages"/> instead of writing it anywhere.
    /// </summary>
    public class LogItTestDouble : ILogIt
    {
        /// <summary>
        /// The list doubles as the lock; code reading it while logging goes on should lock on it
        /// too.
        /// </summary>
        public List<string> Messages { get; } = new List<string>();

        public string Name => nameof(LogItTestDouble);

        public void Trace(string message, Exception exception = null) => Add("TRACE", message, exception);

        public void Debug(string message, Exception exception = null) => Add("DEBUG", message, exception);

        public void Info(string message, Exception exception = null) => Add("INFO", message, exception);

        public void Warn(string message, Exception exception = null) => Add("WARN", message, exception);

        public void Error(string message, Exception exception = null) => Add("ERROR", message, exception);

        public void Fatal(string message, Exception exception = null) => Add("FATAL", message, exception);

        private void Add(string level, string message, Exception exception)
        {
            lock (Messages)
            {
                // Example: Warn("x", exception with Message "boom") adds "WARN x boom"; without an
                // exception it adds "WARN x".
                Messages.Add(exception == null ? $"{level} {message}" : $"{level} {message} {exception.Message}");
            }
        }
    }
}
