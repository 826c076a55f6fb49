/*
 * Gives application windows a custom chrome that keeps maximized windows inside the work area, so
 * they do not cover a visible or auto-hidden taskbar. A background MTA thread, started by the
 * static constructor, uses UI Automation to watch the taskbar on each maximized window's monitor
 * and moves the window when that taskbar's bounds change. Windows join and leave the watch through
 * two shared thread-safe queues and a wake-up event. The window procedure hook feeds this by
 * tracking maximize and minimize transitions and answering WM_GETMINMAXINFO. Lifetime, close
 * handling, keyboard routing, cursor updates and a border flash animation are tied to the
 * DataContext driver and the event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;
using GARSALIA.Core;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.WpfCore.Behaviors;
using UI.WpfCore.Services;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Screen = System.Windows.Forms.Screen;
using WindowState = System.Windows.WindowState;

namespace UI.WpfCore.WindowSupport
{
    /// <summary>
    /// Base window that encapsulates most of the modern window chrome and styling logic.
    /// </summary>
    public abstract class GarsaliaWindow : DpiAwareWindow, ISupportDialog, IGarsaliaWindow, IDisposable
    {
        /// <summary>
        /// Becomes true while the tracked state is maximized and false otherwise, through
        /// AdjustWindowPadding; defaults to false.
        /// </summary>
        public static readonly DependencyProperty SanitizeWindowChromeProperty = DependencyProperty.Register(
            nameof(SanitizeWindowChrome),
            typeof(bool),
            typeof(GarsaliaWindow),
            new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the value that determines if the entire window chrome needs to be sanitized by using the Window Style or 
        /// if it can rely on the individual elements in the window chrome to inform the user.
        /// </summary>
        /// <value>
        /// <c>true</c> if [sanitize window chrome]; otherwise, <c>false</c>.
        /// </value>
        public bool SanitizeWindowChrome
        {
            get { return (bool) GetValue(SanitizeWindowChromeProperty); }
            set { SetValue(SanitizeWindowChromeProperty, value); }
        }

        /// <summary>
        /// Window class names passed to FindWindow: the first finds the primary taskbar, the second
        /// the first taskbar window of the secondary class.
        /// </summary>
        private static readonly string TaskBarObjectName = "Shell_TrayWnd";
        private static readonly string AltTaskBarObjectName = "Shell_SecondaryTrayWnd";
        /// <summary>
        /// Key for a PersistentWindowManager behavior attached on load; null means no behavior is
        /// attached.
        /// </summary>
        private readonly string _persistenceKey;
        /// <summary>
        /// Holds the primary taskbar handle found once at type load; it is only used to learn which
        /// monitor carries the primary taskbar.
        /// </summary>
        private static readonly NativeMethods.APPBARDATA _appBarData;
        /// <summary>
        /// Subscription token for the OverridePromptChanged event, disposed on unload.
        /// </summary>
        private IDisposable _cursorToken;
        /// <summary>
        /// ResizeMode captured at Initialized, restored whenever the window leaves the maximized
        /// state.
        /// </summary>
        private ResizeMode _originalResizeMode;
        /// <summary>
        /// Background worker that owns all UI Automation subscriptions; it runs until the main
        /// window starts closing.
        /// </summary>
        private static readonly Thread _uiAutomationRegistrationThread;
        /// <summary>
        /// Signaled once when the main window closes; it ends the worker loop and stays set.
        /// </summary>
        private static readonly ManualResetEvent _stayAlive = new ManualResetEvent(false);
        /// <summary>
        /// Auto-reset signal that wakes the worker once for each batch of queued wire-up or release
        /// requests.
        /// </summary>
        private static readonly AutoResetEvent _wakeUpAndWire = new AutoResetEvent(false);
        /// <summary>
        /// Windows queued for (re)registration against their monitor's taskbar, consumed by the
        /// worker thread.
        /// </summary>
        private static readonly GarsaliaThreadSafeList<GarsaliaWindow> _waitingForTaskBarWireUp = new GarsaliaThreadSafeList<GarsaliaWindow>();
        /// <summary>
        /// Windows queued to drop their taskbar subscription, consumed by the worker thread after
        /// the wire-up queue.
        /// </summary>
        private static readonly GarsaliaThreadSafeList<GarsaliaWindow> _waitingForTaskBarRelease = new GarsaliaThreadSafeList<GarsaliaWindow>();
        /// <summary>
        /// Windows currently watched; the worker re-checks each of them after every wake-up.
        /// </summary>
        private static readonly GarsaliaThreadSafeHashSet<GarsaliaWindow> _watchingTaskBars = new GarsaliaThreadSafeHashSet<GarsaliaWindow>();
        /// <summary>
        /// Backing store for _winStateTracker, kept from WM_WINDOWPOSCHANGING rather than from the
        /// WPF WindowState property.
        /// </summary>
        private WindowState _innerWinStateTracker;
        /// <summary>
        /// Last monitor seen in WM_GETMINMAXINFO; a different monitor queues this window for
        /// taskbar re-registration.
        /// </summary>
        private IntPtr _lastMonitorUsed;
        /// <summary>
        /// Set in OnSourceInitialized; the hook, MonitorFromWindow calls and SetWindowPos all use
        /// its handle.
        /// </summary>
        private HwndSource _thisWindowHwnd;
        /// <summary>
        /// Automation element of the taskbar this window watches; null means no subscription is
        /// active.
        /// </summary>
        private AutomationElement _localTbRef;
        private AutomationPropertyChangedEventHandler _tbChangedHandler;
        /// <summary>
        /// Per-window taskbar handle used for SHAppBarMessage queries; IntPtr.Zero means no taskbar
        /// is known, so only the work area is used.
        /// </summary>
        private NativeMethods.APPBARDATA _localAppBarData;
        /// <summary>
        /// Edges last applied through SetWindowPos, used to skip repeat moves to the same
        /// rectangle.
        /// </summary>
        private WindowMaximizedPotential _lastUsedWindowPos;
        /// <summary>
        /// Process-wide watcher for windows opening and closing on the desktop, kept in a field so
        /// the same delegate can be removed later.
        /// </summary>
        private static TaskBarAddedRemovedEventHandler _secondaryTbWatcher;

        /// <summary>
        /// Runs once per process: it records the primary taskbar and starts the automation thread
        /// before any window exists.
        /// </summary>
        static GarsaliaWindow()
        {
            _appBarData = new NativeMethods.APPBARDATA
            {
                cbSize = Marshal.SizeOf(typeof(NativeMethods.APPBARDATA)),
                hWnd = NativeMethods.FindWindow(TaskBarObjectName, null),
            };

            // The automation thread is a background thread, so it does not keep the process alive
            // if _stayAlive is never set.
            _uiAutomationRegistrationThread = new Thread(AutomationRegistrationWork);
            _uiAutomationRegistrationThread.SetApartmentState(ApartmentState.MTA);
            _uiAutomationRegistrationThread.IsBackground = true;
            _uiAutomationRegistrationThread.Start();
        }

        /// <summary>
        /// Queues every watched window for re-registration and wakes the worker, so each one
        /// re-resolves which taskbar sits on its monitor.
        /// </summary>
        private static void AlertTaskBarWatchersToStructureChange()
        {
            foreach (var garsaliaWindow in _watchingTaskBars)
            {
                _waitingForTaskBarWireUp.Add(garsaliaWindow);
            }

            _wakeUpAndWire.Set();
        }

        /// <summary>
        /// Worker loop: subscribes to desktop-wide open and close events, then processes queued
        /// wire-ups and releases each time _wakeUpAndWire fires. It leaves the loop when _stayAlive
        /// (index 0) wins WaitAny and removes its handlers.
        /// </summary>
        private static void AutomationRegistrationWork()
        {
            // WaitAny returns the lowest signaled index, so a set _stayAlive ends the loop even if
            // a wake-up is pending too.
            var events = new WaitHandle[] { _stayAlive, _wakeUpAndWire };
            _secondaryTbWatcher = new TaskBarAddedRemovedEventHandler();
            Automation.AddAutomationEventHandler(WindowPattern.WindowOpenedEvent, AutomationElement.RootElement,
                                                 TreeScope.Subtree, _secondaryTbWatcher.Delegate);
            Automation.AddAutomationEventHandler(WindowPattern.WindowClosedEvent, AutomationElement.RootElement,
                                                 TreeScope.Subtree, _secondaryTbWatcher.Delegate);
            // Index 1 is _wakeUpAndWire; because it auto-resets, each Set yields one pass no
            // matter how many requests were queued before it.
            while (WaitHandle.WaitAny(events) == 1)
            {
                // Both loops run backwards so that RemoveAt(i) does not shift items not yet
                // visited.
                if (_waitingForTaskBarWireUp.Any() || _waitingForTaskBarRelease.Any())
                {
                    // If registration fails, RegisterGarsaliaWindowForTaskBarEvents appends the
                    // window again beyond the starting count; it stays queued and is retried on
                    // the next wake-up.
                    for (var i = _waitingForTaskBarWireUp.Count - 1; i >= 0; i--)
                    {
                        RegisterGarsaliaWindowForTaskBarEvents(_waitingForTaskBarWireUp[i]);
                        _watchingTaskBars.Add(_waitingForTaskBarWireUp[i]);
                        _waitingForTaskBarWireUp.RemoveAt(i);
                    }

                    for (var i = _waitingForTaskBarRelease.Count - 1; i >= 0; i--)
                    {
                        UnRegisterGarsaliaWindowForTaskBarEvents(_waitingForTaskBarRelease[i]);
                        _watchingTaskBars.Remove(_waitingForTaskBarRelease[i]);
                        _waitingForTaskBarRelease.RemoveAt(i);
                    }
                }

                // After any wire-up pass every watched window re-checks its maximized bounds;
                // windows that are not maximized return at once.
                foreach (var garsaliaWindow in _watchingTaskBars)
                {
                    garsaliaWindow.CheckIfRefreshIsNeededOnTaskBarConfig(null);
                }
            }

            // Removal must pass the same delegate instance that was added, which is why the
            // handler object keeps it in a field.
            Automation.RemoveAutomationEventHandler(WindowPattern.WindowOpenedEvent, AutomationElement.RootElement, _secondaryTbWatcher.Delegate);
            Automation.RemoveAutomationEventHandler(WindowPattern.WindowClosedEvent, AutomationElement.RootElement, _secondaryTbWatcher.Delegate);
            Automation.RemoveAllEventHandlers();
        }

        /// <summary>
        /// Drops any earlier subscription, then picks the primary or secondary taskbar by comparing
        /// this window's monitor with the primary taskbar's monitor. It subscribes to that
        /// taskbar's BoundingRectangle changes so that moving, resizing or auto-hiding it triggers
        /// a bounds check.
        /// </summary>
        private static void RegisterGarsaliaWindowForTaskBarEvents(GarsaliaWindow toRegister)
        {
            // Re-registration always starts clean, so a window never holds two property-changed
            // handlers at once.
            if (toRegister._localTbRef != null)
            {
                UnRegisterGarsaliaWindowForTaskBarEvents(toRegister);
            }
            // Make sure the current monitor is the same as the monitor for the main window
            // which is the one that has the taskbar.
            var monitor = NativeMethods.MonitorFromWindow(toRegister._thisWindowHwnd.Handle, 2 /*MONITOR_DEFAULTTONEAREST*/);

            // Same monitor as the primary taskbar means the primary class; any other monitor uses
            // the first secondary taskbar FindWindow returns.
            if (monitor.Equals(NativeMethods.MonitorFromWindow(_appBarData.hWnd, 2 /*MONITOR_DEFAULTTONEAREST*/)))
            {
                toRegister._localAppBarData = new NativeMethods.APPBARDATA
                {
                    cbSize = Marshal.SizeOf(typeof(NativeMethods.APPBARDATA)),
                    hWnd = NativeMethods.FindWindow(TaskBarObjectName, null),
                };
            }
            else
            {
                toRegister._localAppBarData = new NativeMethods.APPBARDATA
                {
                    cbSize = Marshal.SizeOf(typeof(NativeMethods.APPBARDATA)),
                    hWnd = NativeMethods.FindWindow(AltTaskBarObjectName, null),
                };
            }

            // No taskbar window was found; the handle stays zero and GetMaximizedWindowSize falls
            // back to the plain work area.
            if (toRegister._localAppBarData.hWnd == IntPtr.Zero)
            {
                return;
            }

            // The taskbar window can vanish between FindWindow and FromHandle, for example while a
            // monitor is detached.
            try
            {
                toRegister._localTbRef = AutomationElement.FromHandle(toRegister._localAppBarData.hWnd);
                // register for notifications when the property changed

                toRegister._tbChangedHandler = (s, e) => toRegister.CheckIfRefreshIsNeededOnTaskBarConfig(null);
                Automation.AddAutomationPropertyChangedEventHandler(toRegister._localTbRef, TreeScope.Element, toRegister._tbChangedHandler, AutomationElement.BoundingRectangleProperty);
            }
            catch (ElementNotAvailableException)
            {
                // Re-queued without signaling, so the retry waits for the next wake-up from any
                // source.
                _waitingForTaskBarWireUp.Add(toRegister);
            }
        }

        /// <summary>
        /// Removes the property-changed handler if one was added, and clears all per-window taskbar
        /// state even when none was.
        /// </summary>
        private static void UnRegisterGarsaliaWindowForTaskBarEvents(GarsaliaWindow toRegister)
        {
            if (toRegister._localTbRef != null && toRegister._tbChangedHandler != null)
            {
                Automation.RemoveAutomationPropertyChangedEventHandler(toRegister._localTbRef, toRegister._tbChangedHandler);
            }
            toRegister._tbChangedHandler = null;
            toRegister._localTbRef = null;
            // A zero handle makes GetMaximizedWindowSize skip taskbar queries until the window is
            // registered again.
            toRegister._localAppBarData.hWnd = IntPtr.Zero;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GarsaliaWindow"/> class.
        /// </summary>
        protected GarsaliaWindow(string persistenceKey = null)
        {
            //Set the AutomationProperties Name so Unit Tests and Automated stuff can find this window
            AutomationProperties.SetName(this, Guid.NewGuid().ToString());

            // Without Application.Current or the resource, Style becomes null and the default
            // window style applies.
            Style = Application.Current?.TryFindResource(@"ModernWindowStyle") as Style;
            // The window is kept off the taskbar.
            ShowInTaskbar = false;

            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));

            // At construction the DataContext usually has no driver yet, so this is repeated in
            // GarsaliaWindow_DataContextChanged.
            SetupWindowClosingEvent();

            IoC.Current.Container.GetInstance<IAppProjectNotify>();
            DataContextChanged += GarsaliaWindow_DataContextChanged;
            _persistenceKey = persistenceKey;

            // Title follows a Title property on the DataContext one way; the window never writes
            // back.
            SetBinding(TitleProperty, new Binding(@"Title") { Mode = BindingMode.OneWay });
            // Initialized comes before Loaded, so _originalResizeMode holds the designed value
            // before any maximize changes it.
            Initialized += Window_OnInitialized;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            SourceInitialized += OnSourceInitialized;
            WindowFlashBegun += OnWindowFlashBegun;
        }

        /// <summary>
        /// Tracks minimized, normal or maximized from native placement. Only a real change acts:
        /// entering maximized queues this window for taskbar wire-up, and every change updates
        /// resize mode and chrome.
        /// </summary>
        private WindowState _winStateTracker
        {
            get { return _innerWinStateTracker; }
            set
            {
                if (value == _innerWinStateTracker)
                {
                    return;
                }

                // Wire-up only happens on entering maximized; leaving it does not release the
                // subscription, and the bounds check ignores non-maximized windows.
                if (value == WindowState.Maximized)
                {
                    _waitingForTaskBarWireUp.Add(this);
                    _wakeUpAndWire.Set();
                }

                _innerWinStateTracker = value;
                AdjustWindowPadding();
            }
        }

        /// <summary>
        /// Runs on the automation thread, from the worker loop or the taskbar property handler. The
        /// argument is unused. It recomputes the maximized rectangle for the current monitor and
        /// moves the window only when the edges differ from the last move.
        /// </summary>
        private void CheckIfRefreshIsNeededOnTaskBarConfig(object pts)
        {
            // Only maximized windows are resized; normal and minimized ones keep their bounds.
            if (_winStateTracker != WindowState.Maximized)
            {
                return;
            }

            var monitor = NativeMethods.MonitorFromWindow(_thisWindowHwnd.Handle, 2 /*MONITOR_DEFAULTTONEAREST*/);
            var potential = GetMaximizedWindowSize(monitor);

            // SamePoints compares edges only, so a change in location or auto-hide that leaves the
            // edges alone causes no move. An auto-hidden taskbar of unknown location is skipped,
            // leaving the window where it is.
            if (_lastUsedWindowPos.SamePoints(potential) || (potential.Location == TaskBarLocation.Indeterminate &&
                                                             (potential.TaskBarAutoHide == true)))
            {
                return;
            }
            // Recorded before the call, so a repeat notification with the same edges returns
            // early.
            _lastUsedWindowPos = potential;

            // The width and height are computed from the work area edges. The flags post the move
            // asynchronously, because this runs on the automation thread and not the window's
            // thread.
            NativeMethods.SetWindowPos(_thisWindowHwnd.Handle, IntPtr.Zero, potential.Left, potential.Top, potential.Right - potential.Left, potential.Bottom - potential.Top, 0x4214 /*SWP_ASYNCWINDOWPOS | SWP_NOOWNERZORDER | SWP_NOACTIVATE | SWP_NOZORDER*/);
        }

        /// <summary>
        /// HwndSource exists only after SourceInitialized, so the hook is added here rather than in
        /// the constructor.
        /// </summary>
        private void OnSourceInitialized(object sender, EventArgs e)
        {
            _thisWindowHwnd = PresentationSource.FromVisual(this) as HwndSource;
            if (_thisWindowHwnd != null)
            {
                _thisWindowHwnd.AddHook(WndProc);
            }
        }

        /// <summary>
        /// Starts from the monitor work area in physical pixels. If a taskbar handle is known, it
        /// asks the shell where that taskbar sits and whether it auto-hides, and pulls in the
        /// matching edge by 2 pixels when it auto-hides. Both WM_GETMINMAXINFO and the
        /// automation-driven move use this result.
        /// </summary>
        private WindowMaximizedPotential GetMaximizedWindowSize(IntPtr monitor)
        {
            // Location defaults to Indeterminate and TaskBarAutoHide to null, which leaves the
            // edges unadjusted.
            var potential = new WindowMaximizedPotential();
            var mInfo = new NativeMethods.MONITORINFO();
            NativeMethods.GetMonitorInfo(monitor, mInfo);
            NativeMethods.RECT rc = mInfo.rcWork;
            potential.Left = rc.left;
            potential.Top = rc.top;
            potential.Right = rc.right;
            potential.Bottom = rc.bottom;
            potential.Location = TaskBarLocation.Indeterminate;

            // Without a registered taskbar, the work area is returned as is.
            if (_localAppBarData.hWnd == IntPtr.Zero)
            {
                return potential;
            }

            // Since per task bar, and for 64 bit system ANYWAY,I only need to make the size one 
            // structure.  So I cheat.
            var app1 = new NativeMethods.APPBARDATA
            {
                cbSize = _localAppBarData.cbSize,
                hWnd = _localAppBarData.hWnd,
            };

            // query the setting
            NativeMethods.SHAppBarMessage((int)NativeMethods.AppBarMessages.GetTaskBarPos, ref app1);
            // GetState returns a bit mask; only the auto-hide bit (ABS_AUTOHIDE, 1) is read here.
            potential.TaskBarAutoHide = (Convert.ToInt64(NativeMethods.SHAppBarMessage((int)NativeMethods.AppBarMessages.GetState, ref app1)) & 1) != 0;

            // The AppBarMessages.GetTaskBarPos doesn't really function as well as it should on some systems
            // As such we postpone using automation to detect the taskbar location until this more accurate data
            // method is available.
            if (app1.rc.top == app1.rc.left && app1.rc.bottom > app1.rc.right)
            {
                // Equal top and left with a taller than wide rectangle reads as a left taskbar,
                // e.g. rc {0,0,48,1080}.
                potential.Location = TaskBarLocation.Left;
            }
            else if (app1.rc.top == app1.rc.left && app1.rc.bottom < app1.rc.right)
            {
                // Equal top and left with a wider than tall rectangle reads as a top taskbar, e.g.
                // rc {0,0,1920,40}.
                potential.Location = TaskBarLocation.Top;
            }
            else if (app1.rc.top > app1.rc.left)
            {
                // E.g. rc {left 0, top 1040, right 1920, bottom 1080}: top 1040 > left 0, so
                // Bottom.
                potential.Location = TaskBarLocation.Bottom;
            }
            else if (app1.rc.left > 0)
            {
                // E.g. rc {left 1872, top 0}: top is not greater than left and left > 0, so Right;
                // a rectangle matching no branch stays Indeterminate.
                potential.Location = TaskBarLocation.Right;
            }
            // Auto-hide shrinks only the taskbar's edge by 2 pixels: with a 1920x1080 work area
            // and a hidden bottom taskbar, Bottom goes from 1080 to 1078, leaving a strip
            // uncovered. A visible taskbar subtracts 0.
            var size = potential.TaskBarAutoHide == true ? 2 : 0;
            switch (potential.Location)
            {
                case TaskBarLocation.Bottom:
                    potential.Bottom -= size;
                    break;
                case TaskBarLocation.Left:
                    potential.Left += size;
                    break;
                case TaskBarLocation.Right:
                    potential.Right -= size;
                    break;
                case TaskBarLocation.Top:
                    potential.Top += size;
                    break;
                case TaskBarLocation.Indeterminate:
                default:
                    break;
            }
            return potential;
        }



        /// <summary>
        /// Hooks three messages. A flash message starts the flash animation once. WM_GETMINMAXINFO
        /// is answered here and marked handled. WM_WINDOWPOSCHANGING updates the tracked state.
        /// Everything else passes on unhandled.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            IntPtr retval = IntPtr.Zero;
            //WM_FLASHWINDOW
            if (msg == 0x86 && lParam == IntPtr.Zero && wParam != IntPtr.Zero && !_inFlash)
            {
                // _inFlash blocks repeats until WindowFlash_Completed clears it after the
                // animation ends.
                RaiseWindowFlashBegunEvent();
                _inFlash = true;
            }
            else if (msg == 0x24) //WM_GETMINMAXINFO
            {
                // Marked handled so the default processing does not overwrite the MINMAXINFO
                // written back here.
                WmGetMinMaxInfo(hwnd, lParam);
                handled = true;
                return retval;
            }
            else if (msg == 0x46) //WM_WINDOWPOSCHANGING
            {
                // Only position changes that carry a window-state change are examined; plain moves
                // and resizes leave the tracker alone.
                if (((NativeMethods.SWP)((NativeMethods.WINDOWPOS) Marshal.PtrToStructure(lParam, typeof(NativeMethods.WINDOWPOS))).flags).HasFlag(NativeMethods.SWP.SWP_CHANGEWINDOWSTATE))
                {
                    // WINDOWPLACEMENT requires its length set to the structure size before
                    // GetWindowPlacement fills it.
                    var placement = new NativeMethods.WINDOWPLACEMENT { length = Marshal.SizeOf(typeof(NativeMethods.WINDOWPLACEMENT)) };
                    NativeMethods.GetWindowPlacement(hwnd, ref placement);
                    if (placement.showCmd == (int) NativeMethods.SW.SHOWMAXIMIZED)
                    {
                        // Returns without setting handled, so the message still gets default
                        // processing.
                        _winStateTracker = WindowState.Maximized;
                        return retval;
                    }
                    if (placement.showCmd == (int)NativeMethods.SW.SHOWMINIMIZED ||
                        placement.showCmd == (int)NativeMethods.SW.SHOWMINNOACTIVE ||
                        placement.showCmd == (int)NativeMethods.SW.SHOWMINIMIZE)
                    {
                        _winStateTracker = WindowState.Minimized;
                        return retval;
                    }
                    // Any show command other than the maximized and minimized ones counts as
                    // normal.
                    _winStateTracker = WindowState.Normal;
                }
            }
            return retval;
        }

        /// <summary>
        /// While maximized the window cannot be resized and the chrome is sanitized; any other
        /// state restores the ResizeMode captured at Initialized.
        /// </summary>
        private void AdjustWindowPadding()
        {
            if (_winStateTracker != WindowState.Maximized)
            {
                ResizeMode = _originalResizeMode;
                SanitizeWindowChrome = false;
                return;
            }
            ResizeMode = ResizeMode.NoResize;
            SanitizeWindowChrome = true;
        }

        /// <summary>
        /// Rewrites the MINMAXINFO the system passes in lParam so a maximized window fills the
        /// computed area of its current monitor. The rewritten structure is copied back to the same
        /// pointer.
        /// </summary>
        private void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            // Marshal.PtrToStructure copies the structure, so edits count only after
            // StructureToPtr at the end.
            var mmi = (NativeMethods.MINMAXINFO) Marshal.PtrToStructure(lParam, typeof(NativeMethods.MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor.
            var monitor = NativeMethods.MonitorFromWindow(hwnd, 2 /*MONITOR_DEFAULTTONEAREST*/); // gets window's monitor (out of a choice of 3 options)

            // clever trick since the MonitorFromWindow will send apropriate messages when the taskbar is moved.
            if (monitor != _lastMonitorUsed)
            {
                // Moving to another monitor queues a re-registration, so the window then watches
                // that monitor's taskbar.
                _lastMonitorUsed = monitor;
                _waitingForTaskBarWireUp.Add(this);
                _wakeUpAndWire.Set();
            }
            
            // With no monitor, the structure is written back unchanged.
            if (monitor != IntPtr.Zero) // only when it makes sense
            {
                var potential = GetMaximizedWindowSize(monitor);
                var mInfo = new NativeMethods.MONITORINFO();
                NativeMethods.GetMonitorInfo(monitor, mInfo);
                NativeMethods.RECT rcMonitorArea = mInfo.rcMonitor;

                // Scale factors turn device-independent sizes into pixels, e.g. 144 DPI gives
                // 144/96 = 1.5.
                var dpix = DpiInformation.WpfDpiX/96;
                var dpiy = DpiInformation.WpfDpiY/96;

                // ptMaxPosition is relative to the monitor's origin: a 40-pixel top taskbar on a
                // monitor at 0,0 gives y = 40.
                mmi.ptMaxPosition.x = Convert.ToInt32(Math.Abs(potential.Left - rcMonitorArea.left));
                mmi.ptMaxPosition.y = Convert.ToInt32(Math.Abs(potential.Top - rcMonitorArea.top));
                // Only a window tracked as maximized is pinned to the work area size; the others
                // may track up to the virtual screen size.
                if (_winStateTracker == WindowState.Maximized)
                {
                    mmi.ptMaxSize.x = Convert.ToInt32(Math.Abs(potential.Right - potential.Left));
                    mmi.ptMaxSize.y = Convert.ToInt32(Math.Abs(potential.Bottom - potential.Top));
                    // Setting the minimum equal to the maximum stops the maximized window from
                    // being drag-resized.
                    mmi.ptMinTrackSize.x = mmi.ptMaxSize.x;
                    mmi.ptMinTrackSize.y = mmi.ptMaxSize.y;
                }
                else
                {
                    // Fix the rest of the sizes to be screen sized.
                    mmi.ptMaxSize.x = Convert.ToInt32(SystemParameters.VirtualScreenWidth*dpix);
                    mmi.ptMaxSize.y = Convert.ToInt32(SystemParameters.VirtualScreenHeight*dpiy);
                    // E.g. MinWidth 400 at a 1.5 scale gives a minimum tracking width of 600
                    // pixels.
                    mmi.ptMinTrackSize.x = Convert.ToInt32(MinWidth*dpix);
                    mmi.ptMinTrackSize.y = Convert.ToInt32(MinHeight*dpiy);
                }

                // The maximum tracking size always equals the maximum size, in both branches.
                mmi.ptMaxTrackSize.x = mmi.ptMaxSize.x;
                mmi.ptMaxTrackSize.y = mmi.ptMaxSize.y;
            }

            // The last argument frees the old structure's contents before the copy; MINMAXINFO
            // holds only value fields.
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        /// <summary>
        /// Maximized rectangle in physical pixels, plus the taskbar details that produced it.
        /// </summary>
        private struct WindowMaximizedPotential
        {
            public TaskBarLocation Location;
            public bool? TaskBarAutoHide;
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public override string ToString()
            {
                return Environment.NewLine + @"Left: " + Left + Environment.NewLine + @"Top: " + Top +
                       Environment.NewLine + @"Right: " + Right + Environment.NewLine + @"Bottom: " + Bottom +
                       Environment.NewLine + @" AutoHide - " + TaskBarAutoHide + @" - " + Location;
            }

            /// <summary>
            /// Location and TaskBarAutoHide are not compared.
            /// </summary>
            public bool SamePoints(WindowMaximizedPotential toChk)
            {
                return Left == toChk.Left && Top == toChk.Top && Right == toChk.Right && Bottom == toChk.Bottom;
            }
        }

        /// <summary>
        /// Indeterminate is zero, so a default WindowMaximizedPotential reads as an unknown
        /// location.
        /// </summary>
        private enum TaskBarLocation
        {
            Indeterminate = 0,
            Bottom = 1,
            Left = 2,
            Top = 3,
            Right = 4,
        }

        // The invention of Point and Rect in .Net makes the next static method a real pain in the butt.  So we don't have any and we go back to plumbing.

        /// <summary>
        /// Computes the work area for the screen that has the most of the visual visible on it.
        /// </summary>
        public static Rect WorkAreaForScreenContainingVisual(Visual visual)
        {
            // A visual not yet in a window has no HwndSource, so an empty Rect is returned.
            var hwndSource = PresentationSource.FromVisual(visual) as HwndSource;
            if (hwndSource == null)
            {
                return Rect.Empty;
            }

            // MONITOR_DEFAULTTONEAREST picks the monitor sharing the largest area with the window,
            // or the nearest one if none do.
            var monitor = NativeMethods.MonitorFromWindow(hwndSource.Handle, 2 /*MONITOR_DEFAULTTONEAREST*/);
            if (monitor == IntPtr.Zero)
            {
                return Rect.Empty;
            }

            var mInfo = new NativeMethods.MONITORINFO();
            NativeMethods.GetMonitorInfo(monitor, mInfo);
            NativeMethods.RECT rc = mInfo.rcWork;

            // The work area comes in physical pixels and is divided by the visual's DPI scale to
            // get device-independent units.
            var dpi = VisualTreeHelper.GetDpi(visual);

            // E.g. rcWork {0,0,2880,1680} at scale 1.5 gives Rect(0, 0, 1920, 1120).
            return new Rect(rc.left/dpi.DpiScaleX, rc.top/dpi.DpiScaleY,
                            (rc.right - rc.left)/dpi.DpiScaleX,
                            (rc.bottom - rc.top)/dpi.DpiScaleY);
        }

        #region Window flash code

        /// <summary>
        /// Direct routing raises the event on this window only; the constructor subscribes
        /// OnWindowFlashBegun to it.
        /// </summary>
        public static readonly RoutedEvent WindowFlashBegunEvent = EventManager.RegisterRoutedEvent("WindowFlashBegun", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(GarsaliaWindow));
        /// <summary>
        /// Resolved once at type load and shared by all windows; it is null if no container is
        /// available then.
        /// </summary>
        private static readonly IEventAggregator _aggregator = IoC.Current?.Container.GetInstance<IEventAggregator>();
        /// <summary>
        /// True from the first flash message until the animation completes.
        /// </summary>
        private bool _inFlash;

        /// <summary>
        /// Swaps in fresh local brushes and animates them. The border alternates between the
        /// inactive and active colors every 75 ms up to 600 ms inside a 1.1 s timeline. The
        /// foreground fades to the disabled color four times at 150 ms each.
        /// </summary>
        private void OnWindowFlashBegun(object sender, RoutedEventArgs e)
        {
            // Application.Current.FindResource throws when the key is missing, unlike
            // TryFindResource used for the foreground.
            var border = (Color)(Application.Current.FindResource(@"WindowBorderActiveColor") ?? Colors.Black);
            var fore = (Color)(Application.Current.FindResource(@"WindowBorderInactiveColor") ?? Colors.White);
            var topFore = (Color) (Application.Current.TryFindResource(@"PrimaryForeground") ?? Colors.White);
            var borderBrush = new SolidColorBrush(border);
            var foreBrush = new SolidColorBrush(topFore);
            // FillBehavior.Stop lets the brush go back to its base color after the timeline
            // instead of holding the last frame.
            var animation = new ColorAnimationUsingKeyFrames
            {
                Duration = new Duration(new TimeSpan(0, 0, 0, 1, 100)),
                FillBehavior = FillBehavior.Stop,
            };

            //WH COLOR 100% (frame 1.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(fore, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 75))));
            //WC COLOR 100% (frame 1.2 & 2.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(border, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 150))));
            //WH COLOR 100% (frame 2.2 & 3.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(fore, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 225))));
            //WC COLOR 100% (frame 3.2 & 4.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(border, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300))));
            //WH COLOR 100% (frame 4.2 & 5.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(fore, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 375))));
            //WC COLOR 100% (frame 5.2 & 6.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(border, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 450))));
            //WH COLOR 100% (frame 6.2 & 7.1)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(fore, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 525))));
            //WC COLOR 100% (frame 7.2 & 8)
            animation.KeyFrames.Add(new DiscreteColorKeyFrame(border, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 600))));

            // Four repeats of 150 ms give 600 ms, the same length as the border's last key frame.
            var fadeToGray = new ColorAnimation(topFore,
                (Color)(Application.Current.TryFindResource(@"ControlForegroundDisabledColor") ?? Colors.Black),
                new Duration(new TimeSpan(0, 0, 0, 0, 150)), FillBehavior.Stop)
            {
                RepeatBehavior = new RepeatBehavior(4.0)
            };

            // Completion is tied to the border animation only; it runs to 1.1 s, after the
            // foreground fade has stopped.
            animation.Completed += WindowFlash_Completed;

            // Local brushes replace the themed ones for the flash; frozen resource brushes could
            // not be animated.
            BorderBrush = borderBrush;
            Foreground = foreBrush;

            // Both animations start together so the blinks line up.
            foreBrush.BeginAnimation(SolidColorBrush.ColorProperty, fadeToGray);
            borderBrush.BeginAnimation(SolidColorBrush.ColorProperty, animation);
        }

        /// <summary>
        /// Clears the flash guard and turns the brushes back into dynamic resource references, so
        /// theme changes apply again.
        /// </summary>
        private void WindowFlash_Completed(object sender, EventArgs e)
        {
            _inFlash = false;
            SetResourceReference(ForegroundProperty, @"PrimaryForegroundBrush");
            SetResourceReference(BorderBrushProperty, @"WindowBorderActiveBrush");
        }

        public event RoutedEventHandler WindowFlashBegun
        {
            add { AddHandler(WindowFlashBegunEvent, value); }
            remove { RemoveHandler(WindowFlashBegunEvent, value); }
        }

        /// <summary>
        /// Raised from the window procedure, which runs on the window's thread.
        /// </summary>
        void RaiseWindowFlashBegunEvent()
        {
            var newEventArgs = new RoutedEventArgs(GarsaliaWindow.WindowFlashBegunEvent);
            RaiseEvent(newEventArgs);
        }

        #endregion


        #region window table stuff
        /// <summary>
        /// Tears down in reverse of OnLoaded: the driver is unloaded and disposed, the cursor
        /// subscription ends and the hook is removed. Handlers for SourceInitialized and flash are
        /// also detached.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // IViewStateAware drivers get Unload before disposal, matching the Load call in
            // OnLoaded.
            if (Driver is IViewStateAware)
            {
                ((IViewStateAware)Driver).Unload();
            }

            (Driver as IDisposable)?.Dispose();
            _cursorToken?.Dispose();
            SourceInitialized -= OnSourceInitialized;
            WindowFlashBegun -= OnWindowFlashBegun;
            _thisWindowHwnd?.RemoveHook(WndProc);
        }

        /// <summary>
        /// Gives the driver the view, subscribes to prompt override changes to refresh the cursor
        /// and sets the cursor once. With a persistence key it also attaches a behavior that keeps
        /// window placement.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (Driver is IViewStateAware)
            {
                ((IViewStateAware)Driver).Load(this);
            }

            // The token is disposed in OnUnloaded; each load makes a new subscription.
            _cursorToken = IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<OverridePromptChanged>().Subscribe(_ =>
            {
                UpdateCursor();
            });
            
            UpdateCursor();

            // No key means no persisted placement.
            if (_persistenceKey == null)
            {
                return;
            }
            Interaction.GetBehaviors(this).Add(new PersistentWindowManager(_persistenceKey));
        }

        /// <summary>
        /// Captures the designed resize mode before maximizing can change it.
        /// </summary>
        private void Window_OnInitialized(object sender, EventArgs e)
        {
            _originalResizeMode = ResizeMode;
        }

        /// <summary>
        /// Handles the DataContextChanged event of the GarsaliaWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void GarsaliaWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hooks the new driver's CloseDialog.
            SetupWindowClosingEvent();
        }

        /// <summary>
        /// Maximize and restore are always enabled, whatever the ResizeMode.
        /// </summary>
        private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The driver learns of the cancel before the close starts; OnClosing may still cancel the
        /// close through Driver.Closing.
        /// </summary>
        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            Driver?.OnUserCanceled();

            SystemCommands.CloseWindow(this);
        }

        private void OnMaximizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void OnRestoreWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }
        #endregion

        #region Resource Properties
        /// <summary>
        /// Flags for the chrome's close, minimize and maximize buttons; all default to false.
        /// </summary>
        public static readonly DependencyProperty HideCloseButtonProperty =
            DependencyProperty.Register("HideCloseButton", typeof(bool), typeof(GarsaliaWindow), new PropertyMetadata(false));

        public bool HideCloseButton
        {
            get { return (bool)GetValue(HideCloseButtonProperty); }
            set { SetValue(HideCloseButtonProperty, value); }
        }

        public static readonly DependencyProperty HideMinimizeButtonProperty =
            DependencyProperty.Register("HideMinimizeButton", typeof(bool), typeof(GarsaliaWindow), new PropertyMetadata(false));

        public bool HideMinimizeButton
        {
            get { return (bool)GetValue(HideMinimizeButtonProperty); }
            set { SetValue(HideMinimizeButtonProperty, value); }
        }

        public static readonly DependencyProperty HideMaximizeButtonProperty =
            DependencyProperty.Register("HideMaximizeButton", typeof(bool), typeof(GarsaliaWindow), new PropertyMetadata(false));

        public bool HideMaximizeButton
        {
            get { return (bool)GetValue(HideMaximizeButtonProperty); }
            set { SetValue(HideMaximizeButtonProperty, value); }
        }
        #endregion

        #region KeyBoard Processing
        /// <summary>
        /// Gets a stack of the <see cref="KeyboardShortcutList"/>s that this <see cref="GarsaliaWindow"/> will utilize.
        /// </summary>
        /// <value>The window shortcuts.</value>
        public IKeyboardShortcutStack WindowShortcuts { get; } = new KeyboardShortcutStack();

        /// <summary>
        /// Gets or sets a value indicating whether to forward the key events to the owner window.
        /// </summary>
        /// <value><c>true</c> if hotkeys need to be forwarded; otherwise, <c>false</c>.</value>
        public bool ForwardHotkeys { private get; set; } = true;

        /// <summary>
        /// Raises the <see cref="E:PreviewKeyDown" /> event.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs" /> that contains the event data.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Every key press is published before the window's own handling, whether or not it
            // ends up handled.
            _aggregator.GetEvent<PreviewKeyDown>().Publish(KeyboardService.ConvertToKey(e.Key));
            // Alt is marked handled, so later handlers in this route skip it.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                e.Handled = true;
            }
            // The flags passed mark preview and key-down; the window's shortcut stack supplies the
            // bindings.
            KeyboardService.HandleKeyEvent(e, true, false, WindowShortcuts);
        }

        /// <summary>
        /// Raises the <see cref="E:PreviewKeyUp" /> event.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs" /> that contains the event data.</param>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            _aggregator.GetEvent<PreviewKeyUp>().Publish(KeyboardService.ConvertToKey(e.Key));
            KeyboardService.HandleKeyEvent(e, true, true, WindowShortcuts);
        }

        /// <summary>
        /// Handles the KeyDown event on the control.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A key the window's shortcuts consume is not forwarded.
            if (KeyboardService.HandleKeyEvent(e, false, false, WindowShortcuts))
            {
                return;
            }

            ForwardKeyEventIfApplicable(e, false);
        }

        /// <summary>
        /// Handles the KeyUp event on the control.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (KeyboardService.HandleKeyEvent(e, false, true, WindowShortcuts))
            {
                return;
            }

            ForwardKeyEventIfApplicable(e, true);
        }

        /// <summary>
        /// Unhandled keys go to the owner window if there is one, otherwise to the keyboard service
        /// with no shortcut stack; nothing is done when forwarding is off.
        /// </summary>
        private void ForwardKeyEventIfApplicable(KeyEventArgs e, bool isKeyUp)
        {
            if (!ForwardHotkeys)
            {
                return;
            }

            // The same event args are raised on the owner, so its handlers see this window's key
            // event.
            if (Owner != null)
            {
                Owner.RaiseEvent(e);
                return;
            }

            KeyboardService.HandleKeyEvent(e, false, isKeyUp, null);
        }
        #endregion

        #region Window Closing
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Window.Closing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Release is queued before the driver decides, so even a cancelled close stops
            // watching the taskbar until the next maximize or monitor change.
            _waitingForTaskBarRelease.Add(this);
            _wakeUpAndWire.Set();
            // Only an explicit false from the driver cancels; a missing driver or a true result
            // lets the window close.
            e.Cancel = Driver?.Closing() == false;
            base.OnClosing(e);
            // Closing the main window ends the automation thread for the whole process, even if
            // the close is then cancelled.
            if (Application.Current.MainWindow == this)
            {
                _stayAlive.Set();
            }
        }

        /// <summary>
        /// Setups the window closing event.
        /// </summary>
        private void SetupWindowClosingEvent()
        {
            // Nothing is wired until a DataContext implementing IDriveDialog is set.
            if (Driver != null)
            {
                // BeginInvoke runs Close on the window's dispatcher, whichever thread raises
                // CloseDialog.
                Driver.CloseDialog += (sender, e) => Dispatcher.BeginInvoke(new Action(Close));
            }
        }

        #endregion

        #region Supporting Public Properties

        /// <summary>
        /// Gets the <see cref="IDriveDialog"/> that supplies data to this window through the DataContext
        /// </summary>
        public virtual IDriveDialog Driver => DataContext as IDriveDialog;

        #endregion

        /// <summary>
        /// Queued on the dispatcher so it can be called from the aggregator callback on any thread;
        /// it always sets the normal cursor.
        /// </summary>
        protected virtual void UpdateCursor()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Cursor = (Cursor)IoC.Current.Container.GetInstance<ICursorManager>().GetCursor(SaCursors.Normal);
            }));
        }

        /// <summary>
        /// Set in OnClosed so Dispose does not call Close on a window that has already closed.
        /// </summary>
        private bool _isClosed;

        /// <summary>
        /// Disposing an open window closes it, which goes through OnClosing and may be cancelled by
        /// the driver.
        /// </summary>
        public void Dispose()
        {
            if (_isClosed)
            {
                return;
            }

            Close();
        }

        /// <summary>
        /// Marks the window closed, focuses the owner if any and disposes the HwndSource after the
        /// base close.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _isClosed = true;
            // Focus returns to the owner, if any, once this window has closed.
            Owner?.Focus();
            _thisWindowHwnd?.Dispose();
        }

        /// <summary>
        /// Watches desktop-wide window open and close events to notice a secondary taskbar
        /// appearing or disappearing, and has every watched window re-register when it does.
        /// </summary>
        private class TaskBarAddedRemovedEventHandler
        {
            /// <summary>
            /// Created once so that adding and removing the handler use the same delegate instance.
            /// </summary>
            public readonly AutomationEventHandler Delegate;

            public TaskBarAddedRemovedEventHandler()
            {
                Delegate = HandleAutomationEvent;
            }

            /// <summary>
            /// Handle of the secondary taskbar last found; zero means none is tracked.
            /// </summary>
            private IntPtr _tagSecondary = IntPtr.Zero;

            /// <summary>
            /// Runs on automation threads for every window opened or closed on the desktop, so it
            /// returns early in the common cases.
            /// </summary>
            private void HandleAutomationEvent(object sender, AutomationEventArgs e)
            {
                // With one screen no secondary taskbar matters, so events are ignored.
                if (Screen.AllScreens.Length == 1)
                {
                    return;
                }
                try
                {
                    // An open event matters only while no secondary taskbar is tracked; once one
                    // is found, later opens are ignored.
                    if (e.EventId == WindowPattern.WindowOpenedEvent && _tagSecondary == IntPtr.Zero)
                    {
                        _tagSecondary = NativeMethods.FindWindow(AltTaskBarObjectName, null);
                        if (_tagSecondary == IntPtr.Zero)
                        {
                            return;
                        }
                        AlertTaskBarWatchersToStructureChange();
                    }
                    else if (e.EventId == WindowPattern.WindowClosedEvent && _tagSecondary != IntPtr.Zero)
                    {
                        // Probes the tracked taskbar; the catch below handles the case where it is
                        // no longer available.
                        AutomationElement.FromHandle(_tagSecondary);
                    }
                }
                catch (ElementNotAvailableException)
                {
                    // The secondary taskbar is treated as gone: tracking resets so the next open
                    // event can find a new one, and watchers re-register.
                    _tagSecondary = IntPtr.Zero;
                    AlertTaskBarWatchersToStructureChange();
                }
            }

        }
    }
}
