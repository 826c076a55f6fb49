using System;

namespace GARSALIA.Logging
{
    /// <summary>
    /// A named logger. Each level takes a message, and optionally the exception that caused it.
    /// </summary>
    public interface ILogIt
    {
        string Name { get; }

        void Trace(string message, Exception exception = null);

        void Debug(string message, Exception exception = null);

        void Info(string message, Exception exception = null);

        void Warn(string message, Exception exception = null);

        void Error(string message, Exception exception = null);

        void Fatal(string message, Exception exception = null);
    }
}
