/*
 * Wizard step for manual activation that asks its view model to generate a certificate when the
 * view loads, and opens clicked hyperlinks in the default browser.
 */
using System.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using UI.Licensing.ViewModels;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for NalpeironManualActivationView.xaml
    /// </summary>
    [Export(typeof(INalpeironManualActivationView))]
    internal partial class NalpeironManualActivationView : WizardViewBase, INalpeironManualActivationView
    {
        public NalpeironManualActivationView()
        {
            InitializeComponent();
            // Loaded fires each time the view enters the visual tree, so the certificate is
            // requested again on every reload.
            Loaded += GenerateCertificate;
        }

        /// <summary>
        /// The DataContext must already be the manual activation view model when Loaded fires, or
        /// this call hits a null reference.
        /// </summary>
        private void GenerateCertificate(object sender, RoutedEventArgs e)
        {
            (DataContext as NalpeironManualActivationViewModel).GenerateCertificate();
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute makes the shell open the URL in the default browser; without it the
            // address would be run as an executable.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
            {
                UseShellExecute = true
            });
            e.Handled = true;
        }
    }
}
