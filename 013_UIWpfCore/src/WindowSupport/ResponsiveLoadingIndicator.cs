/*
 * Shows a borderless, topmost busy window on its own STA thread with its own dispatcher, so the
 * indicator keeps animating while the parent window's UI thread is blocked. The constructor works
 * out a centred 400×200 position and starts that thread. UpdateMessage and Dispose reach the
 * window only by posting delegates to the indicator thread's dispatcher, and the volatile
 * _disposed flag is shared between the calling thread and the indicator thread. Closing the window
 * shuts the indicator dispatcher down, which ends Dispatcher.Run and lets the thread exit.
 * Construction also queues Dispose on the parent dispatcher, so the indicator closes once the
 * parent thread gets back to idle work even if no caller disposes it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace UI.WpfCore.WindowSupport;

public class ResponsiveLoadingIndicator : IDisposable
{
    /// <summary>
    /// Created and used on the indicator thread; the other methods touch it only inside delegates
    /// posted to that thread's dispatcher.
    /// </summary>
    private Window? _indicatorWindow;
    private Thread? _indicatorThread;
    /// <summary>
    /// Volatile so the indicator thread sees the flag when Dispose sets it from another thread.
    /// </summary>
    private volatile bool _disposed;
    private readonly Window _parentWindow;

    public ResponsiveLoadingIndicator(Window parent, string message = "Loading...")
    {
        _parentWindow = parent;
        // The window appears while the caller's current synchronous work runs; the Dispose queued
        // below at ContextIdle runs only after that work hands control back to the parent
        // dispatcher.
        ShowLoadingIndicator(message);
        // Just so we don't hang if the busy indicator gets stuck loading
        parent.Dispatcher.BeginInvoke(new Action(Dispose), DispatcherPriority.ContextIdle);
    }

    private void ShowLoadingIndicator(string message)
    {
        var left = 0.0;
        var top = 0.0;
        // A loaded parent has real sizes, so the box is centred over it: Left 100 and ActualWidth
        // 1000 give left = 100 + (1000 - 400) / 2 = 400.
        if (_parentWindow.IsLoaded)
        {
            left = _parentWindow.Left + (_parentWindow.ActualWidth - 400) / 2;
            top = _parentWindow.Top + (_parentWindow.ActualHeight - 200) / 2;
        }
        else
        {
            // If the parent is not loaded yet, the box is centred in the desktop work area, which
            // leaves out the taskbar.
            var workArea = new Rect(SystemParameters.WorkArea.Left, SystemParameters.WorkArea.Top, SystemParameters.WorkArea.Width, SystemParameters.WorkArea.Height);
            left = workArea.Left + (workArea.Width - 400) / 2;
            top = workArea.Top + (workArea.Height - 200) / 2;
        }

        // Create and show the busy indicator window on a separate STA thread
        _indicatorThread = CreateIndicatorThread(top, left, 400, 200, message);
    }

    /// <summary>
    /// Builds the window and busy control entirely on the new thread, so they belong to that
    /// thread's dispatcher and not to the caller's.
    /// </summary>
    private Thread CreateIndicatorThread(double top, double left, double width, double height, string message)
    {
        var thread = new Thread(() =>
        {
            try
            {
                // Create the busy window on this thread
                _indicatorWindow = new Window
                {
                    AllowsTransparency = true,
                    ShowInTaskbar = false,
                    ResizeMode = ResizeMode.NoResize,
                    WindowStyle = WindowStyle.None,
                    Background = Brushes.Transparent,
                    Width = width,
                    Height = height,
                    Top = top,
                    Left = left,
                    Topmost = true,
                    Owner = null,
                };

                var busyContent = new RadBusyIndicator
                {
                    IsBusy = true,
                    BusyContent = message,
                    Foreground = new SolidColorBrush(Colors.White),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center
                };

                _indicatorWindow.Content = busyContent;

                // Handle window closing from within the UI thread
                _indicatorWindow.Closed += (s, e) =>
                {
                    // Shutting this dispatcher down makes Dispatcher.Run below return, so the
                    // thread body ends.
                    _indicatorWindow.Dispatcher.InvokeShutdown();
                };

                _indicatorWindow.Show();

                // Dispose may have run before this dispatcher existed; close once it runs
                if (_disposed)
                {
                    // Posted rather than called so Close runs once Dispatcher.Run starts pumping,
                    // which covers a Dispose that ran before this thread had a dispatcher to post
                    // to.
                    _indicatorWindow.Dispatcher.BeginInvoke(new Action(_indicatorWindow.Close));
                }

                // Keep this thread running the WPF dispatcher
                System.Windows.Threading.Dispatcher.Run();
            }
            catch (Exception)
            {
            }
        });

        // WPF windows need an STA thread; as a background thread it does not keep the process
        // alive at exit.
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    /// <summary>
    /// Updates the busy message - can be called from any thread
    /// </summary>
    public void UpdateMessage(string message)
    {
        // After disposal the window is closing or closed, so updates are dropped.
        if (_disposed)
        {
            return;
        }

        try
        {
            // Access the window's dispatcher to update the UI
            var dispatcher = System.Windows.Threading.Dispatcher.FromThread(_indicatorThread);
            // FromThread returns null while the thread has no dispatcher yet, and in that case the
            // new message is dropped.
            if (dispatcher != null && !dispatcher.HasShutdownStarted)
            {
                dispatcher.BeginInvoke(() =>
                {
                    // The pattern check skips the update if the window has already been cleared.
                    if (_indicatorWindow?.Content is RadBusyIndicator indicator)
                    {
                        indicator.BusyContent = message;
                    }
                });
            }
        }
        catch (Exception)
        {
        }
    }

    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Runs once: later calls return at the flag check.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // Set before posting Close so that an indicator thread which has not created its window
        // yet sees the flag after Show and closes the window itself.
        _disposed = true;

        if (disposing)
        {
            try
            {
                // Close the busy indicator window on its own thread
                if (_indicatorThread is not null && _indicatorThread.IsAlive)
                {
                    var dispatcher = System.Windows.Threading.Dispatcher.FromThread(_indicatorThread);
                    if (dispatcher != null && !dispatcher.HasShutdownStarted)
                    {
                        dispatcher.BeginInvoke(() =>
                        {
                            if (_indicatorWindow != null)
                            {
                                _indicatorWindow.Close();
                                _indicatorWindow = null;
                            }
                        });
                    }
                    // Only the reference is dropped; the thread ends when the posted Close shuts
                    // its dispatcher down.
                    _indicatorThread = null; // The thread will terminate when its window closes
                }
            }
            catch (Exception)
            {
            }
        }

        _disposed = true;
    }
}
