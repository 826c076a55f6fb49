/*
 * Status dialog window that disables the content of every other open window while at least one
 * status dialog is loaded. A static counter shared by all instances tracks loaded dialogs: the
 * first load disables the other windows, and the last unload re-enables every window. When the
 * data context changes, the dialog chooses its owner.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Controls
{
    [System.Composition.Export]
    public partial class StatusDialogView :  GarsaliaWindow
    {
        // statics
        private static int _statusDialogCount;

        public StatusDialogView()
        {
            InitializeComponent();
        }

        private void StatusDialogView_OnLoaded(object sender, RoutedEventArgs e)
        {
            if ((++_statusDialogCount) != 1) 
                return;

            foreach (var window in Application.Current.Windows.OfType<Window>())
                if (window != this)
                    if (window.Content is UIElement element)
                        element.IsEnabled = false;
        }

        private void StatusDialogView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _statusDialogCount--;
            if (_statusDialogCount != 0) return;
            var windows = Application.Current?.Windows.OfType<Window>();
            if (windows == null) return;
            foreach (var window in windows)
                if (window.Content is UIElement element)
                    element.IsEnabled = true;
        }

        private void StatusDialogView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var currentWindow =
                Application.Current.Windows.OfType<Window>().FirstOrDefault(win => win.IsActive);

            try
            {
                // With no active window, or a ViewBoss that asks for the default parent, the owner
                // is the main window. If the active window is itself a status dialog, its owner is
                // reused so that both dialogs share one parent.
                if (currentWindow == null)
                    Owner = Application.Current.MainWindow;
                else if (DataContext is ViewBoss boss && boss.WinParams.UseDefaultParent)
                    Owner = Application.Current.MainWindow;
                else
                    Owner = currentWindow is StatusDialogView currentWindowStatusDialogView
                        ? currentWindowStatusDialogView.Owner
                        : currentWindow;
            }
            catch { }
        }
    }
}
