/*
 * Routes WPF data-binding trace output into NLog at Debug level through a single static listener.
 * SetTrace adds the listener to PresentationTraceSources.DataBindingSource only once and sets the
 * switch level, which defaults to errors only. CloseTrace flushes, detaches and clears the
 * listener, so a later SetTrace creates a new one. Write buffers fragments until WriteLine emits
 * the joined message.
 */
using System.Diagnostics;
using System.Text;

using NLog;

namespace SA {
public class BindingErrorTraceListener : DefaultTraceListener {
     private readonly StringBuilder _message = new StringBuilder();
     private static BindingErrorTraceListener _listener;

     public static void SetTrace() {
          SetTrace(SourceLevels.Error, TraceOptions.None);
     }

     public static void SetTrace(SourceLevels level, TraceOptions options) {
          if (_listener == null) {
               _listener = new BindingErrorTraceListener();
               PresentationTraceSources.DataBindingSource.Listeners.Add(_listener);
          }
          _listener.TraceOutputOptions = options;
          PresentationTraceSources.DataBindingSource.Switch.Level = level;
     }

     public static void CloseTrace() {
          if (_listener == null) {
               return;
          }
          _listener.Flush();
          _listener.Close();
          PresentationTraceSources.DataBindingSource.Listeners.Remove(_listener);
          _listener = null;
     }

     private BindingErrorTraceListener() {}

     public override void Write(string message) {
          _message.Append(message);
     }

     public override void WriteLine(string message) {
          _message.Append(message);
          var actual = _message.ToString();
          // Clears the buffer so the next message starts empty.
          _message.Length = 0;
          var logger = LogManager.GetCurrentClassLogger();
          logger.Debug(actual);
     }
}
}
