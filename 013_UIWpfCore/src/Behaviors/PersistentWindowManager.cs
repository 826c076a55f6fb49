/*
 * Remembers a window's position, size and maximized state under a settings key. When attached, it
 * looks the key up in the WindowsSettings profile and applies the stored values to the window if
 * the entry already existed. When the window closes, it writes the current values back into that
 * entry and saves the profile. A newly created entry leaves the window's own startup placement
 * untouched.
 */
using System;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using UI.Settings;
using UI.Settings.Base;

namespace UI.WpfCore.Behaviors
{
    public class PersistentWindowManager : Behavior<Window>
    {
        private readonly string _settingsKeyName;

        private WindowSettings _persistingWindow;

        public PersistentWindowManager(string settingsKeyName)
        {
            _settingsKeyName = settingsKeyName;
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            SetupPersistentWindow(_settingsKeyName);
            AssociatedObject.Closed += SaveSettings;
        }

        private void SaveSettings(object sender, EventArgs e)
        {
            // Nothing is saved when attaching produced no settings entry.
            if (_persistingWindow == null)
                return;

            _persistingWindow.Top = AssociatedObject.Top;
            _persistingWindow.Left = AssociatedObject.Left;
            _persistingWindow.Width = AssociatedObject.Width;
            _persistingWindow.Height = AssociatedObject.Height;
            _persistingWindow.IsMaximized = AssociatedObject.WindowState == WindowState.Maximized;
            OverwriteSettingsProfile<WindowsSettings>.Save();
        }

        private void SetupPersistentWindow(string settingsKeyName)
        {
            bool isNew;

            _persistingWindow = OverwriteSettingsProfile<WindowsSettings>.Instance.GetOrCreateSettings(settingsKeyName, out isNew);

            // Restores only entries that existed before. Missing stored values fall back to 0 for
            // Top and Left and to the full primary screen size for Height and Width.
            if (_persistingWindow != null && !isNew)
            {
                // Manual placement is what makes WPF honour the Top and Left set below.
                AssociatedObject.WindowStartupLocation = WindowStartupLocation.Manual;
                AssociatedObject.Top = _persistingWindow.Top ?? 0;
                AssociatedObject.Left = _persistingWindow.Left ?? 0;
                AssociatedObject.Height = _persistingWindow.Height ?? SystemParameters.FullPrimaryScreenHeight;
                AssociatedObject.Width = _persistingWindow.Width ?? SystemParameters.FullPrimaryScreenWidth;

                if (!AssociatedObject.EnsureWindowIsOnscreen())
                {
                    // Centres the window only when its top-left corner lies outside the virtual
                    // screen bounds, for example Left -2500 when VirtualScreenLeft is -1920.
                    if (AssociatedObject.Top > SystemParameters.VirtualScreenHeight ||
                        AssociatedObject.Top < SystemParameters.VirtualScreenTop ||
                        AssociatedObject.Left > SystemParameters.VirtualScreenWidth ||
                        AssociatedObject.Left < SystemParameters.VirtualScreenLeft)
                    {
                        AssociatedObject.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                }

                // A null IsMaximized is treated like false and leaves the window in the normal
                // state.
                if (_persistingWindow.IsMaximized != null)
                {
                    if (_persistingWindow.IsMaximized.Value)
                    {
                        AssociatedObject.WindowState = WindowState.Maximized;
                        return;
                    }
                }

                AssociatedObject.WindowState = WindowState.Normal;
            }
        }
    }
}
