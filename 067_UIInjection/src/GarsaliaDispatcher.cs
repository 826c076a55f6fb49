using System.Windows.Threading;

namespace UI.Injection
{
    /// <summary>
    /// The <see cref="IDispatcher"/> on the WPF dispatcher of the main window, which the shell hands
    /// over with <see cref="Initialize"/>; before that, the application's dispatcher is used.
    /// </summary>
    public class GarsaliaDispatcher : IDispatcher
    {
        private static Dispatcher _dispatcher;

        private static Dispatcher Dispatcher => _dispatcher ?? System.Windows.Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static void Initialize(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public void Invoke(Action action)
        {
            Dispatcher.Invoke(action);
        }

        /// <summary>
        /// On the UI thread the action runs at once, so what it shows exists when the call returns;
        /// from another thread it is queued.
        /// </summary>
        public Task BeginInvoke(Action action)
        {
            if (!Dispatcher.CheckAccess())
            {
                return Dispatcher.InvokeAsync(action).Task;
            }
            try
            {
                action();
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        public void Wait()
        {
            Dispatcher.Invoke(() => { }, DispatcherPriority.ContextIdle);
        }

        public bool CheckAccess()
        {
            return Dispatcher.CheckAccess();
        }
    }
}
