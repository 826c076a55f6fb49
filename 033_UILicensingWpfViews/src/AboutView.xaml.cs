/*
 * An about window, draggable from its canvas and closed with Escape, that opens hyperlinks in the
 * default browser, copies a clicked license code to the clipboard and publishes a toast event
 * through the container's Prism event aggregator to confirm the copy.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Composition;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces;
using UI.Localization;
using UI.WpfCore.WindowSupport;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    [Export]
    internal partial class AboutView : GarsaliaWindow, IAboutView
    {
        public AboutView()
        {
            // Owner stays null when there is no application or main window, so the window then
            // opens unowned.
            Owner = Application.Current?.MainWindow;

            InitializeComponent();

            KeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
            {
                UseShellExecute = true
            });
            e.Handled = true;
        }

        private void LicenseCode_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a TextBlock, since any other element makes this cast throw.
            Clipboard.SetDataObject(((System.Windows.Controls.TextBlock)sender).Text);
            var toastPayload = new ShowToastPayload(Strings.LicenseCopied, Strings.LicenseCopiedToClipboard);

            // With no current container the null-conditional skips the publish, so the code is
            // copied but no toast appears.
            IoC.Current?.Container.GetInstance<Prism.Events.IEventAggregator>()
                .GetEvent<ShowToastEvent>()
                .Publish(toastPayload);
            e.Handled = true;
        }

        private void Canvas_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
