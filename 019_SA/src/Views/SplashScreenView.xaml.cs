/*
 * Displays a splash window with a progress bar, a status line and the entry assembly's version.
 * The ProgressValue and ProgressString setters queue their updates on the window's Dispatcher, so
 * code on another thread can set them. CloseMe closes the window on that dispatcher and then
 * queues that dispatcher's shutdown.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace SA.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView
    {
        public double ProgressValue
        {
            // BeginInvoke returns at once, so the bar changes later on the dispatcher thread; the
            // value the Func returns is discarded.
            set { Dispatcher.BeginInvoke(new Func<double>(() => ProgressBar.Value = value)); }
        }

        public string ProgressString
        {
            set { Dispatcher.BeginInvoke(new Func<string>(() => InitializeString.Text = value)); }
        }

        public SplashScreenView()
        {

            InitializeComponent();
            // ShowActivated false means showing the splash does not take focus from other windows.
            ShowActivated = false; // Setting this here because if you do it in the xaml it'll still pop onto the screen for a second before closing at certain position...
            Topmost = true;
            VersionNumber.Text = Version;

            // Topmost stays on only until the window has loaded, so the splash appears in front
            // without staying pinned above other windows.
            Loaded += (sender, args) => this.Topmost = false;
        }


        public async void CloseMe()
        {
            // Skipped once the dispatcher has begun shutting down.
            if (Dispatcher.HasShutdownStarted == false)
                await Dispatcher.BeginInvoke(new Action(() =>
                                                        {
                                                            Close();
                                                            // Background priority lets higher-priority queued
                                                            // work, such as the Close above, finish before the
                                                            // dispatcher stops.
                                                            Dispatcher.BeginInvokeShutdown(System.Windows.Threading
                                                              .DispatcherPriority.Background);
                                                        }));
        }

        private void DragSplashScreen(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove works only while the left mouse button is held down.
            DragMove();
        }

        public static string Version
        {
            get
            {
                string versionString = "v";
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                    versionString += $"{assembly.GetName().Version}";
                else
                    versionString += "1.0.0.0";

                return versionString;
            }
        }
    }
}
