using System;
using System.Windows;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore
{
    /// <summary>
    /// Placement helpers for windows.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// Places the window at the mouse cursor once it is laid out: the alignments say which edge (or the middle)
        /// of the window meets the cursor, and the offset moves it further.
        /// </summary>
        public static void PositionWindowUnderCursor(this Window window, Point offset = default,
            HorizontalAlignment horizontal = HorizontalAlignment.Center, VerticalAlignment vertical = VerticalAlignment.Top)
        {
            var mouse = System.Windows.Forms.Control.MousePosition;
            var cursor = new Point(mouse.X * 96 / DpiInformation.WpfDpiX, mouse.Y * 96 / DpiInformation.WpfDpiY);
            window.WindowStartupLocation = WindowStartupLocation.Manual;

            void Place()
            {
                var width = window.ActualWidth;
                var height = window.ActualHeight;
                window.Left = cursor.X + offset.X - horizontal switch
                {
                    HorizontalAlignment.Center or HorizontalAlignment.Stretch => width / 2,
                    HorizontalAlignment.Right => width,
                    _ => 0,
                };
                window.Top = cursor.Y + offset.Y - vertical switch
                {
                    VerticalAlignment.Center or VerticalAlignment.Stretch => height / 2,
                    VerticalAlignment.Bottom => height,
                    _ => 0,
                };
                window.EnsureWindowIsOnscreen();
            }

            if (window.IsLoaded)
            {
                Place();
                return;
            }

            void OnLoaded(object sender, RoutedEventArgs e)
            {
                window.Loaded -= OnLoaded;
                Place();
            }

            window.Loaded += OnLoaded;
        }

        /// <summary>
        /// Moves a window that is partly off the virtual screen back inside it. Returns false, leaving the window
        /// where it is, when no part of it is on the virtual screen.
        /// </summary>
        public static bool EnsureWindowIsOnscreen(this Window window)
        {
            var screen = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                                  SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
            var width = double.IsNaN(window.Width) ? window.ActualWidth : window.Width;
            var height = double.IsNaN(window.Height) ? window.ActualHeight : window.Height;
            if (!screen.IntersectsWith(new Rect(window.Left, window.Top, width, height)))
            {
                return false;
            }

            window.Left = Math.Max(screen.Left, Math.Min(window.Left, screen.Right - width));
            window.Top = Math.Max(screen.Top, Math.Min(window.Top, screen.Bottom - height));
            return true;
        }
    }
}
