/*
 * Starts a background STA thread that runs a WPF Dispatcher loop and exposes that dispatcher to
 * callers. The constructor blocks until the thread has created its dispatcher and attached the
 * exception handler, so Dispatcher is set once construction returns. Dispose asks the loop to
 * stop, which lets the thread end.
 */
using GARSALIA.Logging;
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Threading;

namespace GARSALIA.Instruments.PluginSupport
{
    // Runs an STA event dispatcher thread. Unhandled exceptions on this thread would otherwise kill
    // the dispatcher loop and silently stop all event delivery, so we capture them to the log with their
    // original source stack trace and forward them to a report callback.
    public sealed class PluginDispatcherThread : IDisposable
    {
        private static readonly ILogIt _log = LogItFactory.Instance.GetLogger(nameof(PluginDispatcherThread));

        private readonly Thread _thread;
        private readonly Action<Exception>? _onUnhandledException;
        private Dispatcher? _dispatcher;

        public Dispatcher Dispatcher => _dispatcher!;

        public PluginDispatcherThread(string name, Action<Exception>? onUnhandledException = null)
        {
            _onUnhandledException = onUnhandledException;

            // The constructor waits on this event until the thread has published _dispatcher.
            var ready = new AutoResetEvent(false);
            _thread = new Thread(() =>
            {
                // CurrentDispatcher creates the dispatcher bound to this new thread.
                _dispatcher = Dispatcher.CurrentDispatcher;
                _dispatcher.UnhandledException += OnDispatcherUnhandledException;
                ready.Set();
                Dispatcher.Run();
            })
            {
                Name = name,
                IsBackground = true,
            };
            // The apartment state must be set before Start, and WPF objects require an STA thread.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            ready.WaitOne();
        }

        private void OnDispatcherUnhandledException(object? sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps Dispatcher.Run processing later work items.
            e.Handled = true;
            var dispatchInfo = ExceptionDispatchInfo.Capture(e.Exception);
            _log.Error($"Unhandled exception on plugin dispatcher thread '{_thread.Name}': {dispatchInfo.SourceException}");

            SafeInvoke(_onUnhandledException, dispatchInfo.SourceException);
        }

        private static void SafeInvoke(Action<Exception>? handler, Exception ex)
        {
            if (handler is null)
            {
                return;
            }
            try
            {
                handler(ex);
            }
            catch (Exception postEx)
            {
                // Errors thrown by the callback are logged and dropped, so they cannot escape back
                // into the dispatcher.
                _log.Error($"Exception while reporting a plugin dispatcher exception: {postEx}");
            }
        }

        public void Dispose()
        {
            var dispatcher = _dispatcher;
            // Shutdown is skipped once it has started or finished, so repeated Dispose calls do
            // nothing more.
            if (dispatcher is not null
                && !dispatcher.HasShutdownStarted
                && !dispatcher.HasShutdownFinished)
            {
                dispatcher.InvokeShutdown();
            }
        }
    }
}
