/*
 * Custom NLog target that raises LogReceived for every event written to it, so a viewer can
 * subscribe and show log output.
 */
using System;
using NLog;
using NLog.Common;
using NLog.Targets;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Registers the target under the name "NlogViewer" for use in NLog configuration.
    /// </summary>
    [Target("NlogViewer")]
    public class NlogViewerTarget : Target
    {
        public event Action<AsyncLogEventInfo> LogReceived;

        protected override void Write(AsyncLogEventInfo logEvent)
        {
            base.Write(logEvent);
            // With no subscribers the event is null, so the check skips the call.
            if (LogReceived != null)
                LogReceived.Invoke(logEvent);
        }
    }
}
