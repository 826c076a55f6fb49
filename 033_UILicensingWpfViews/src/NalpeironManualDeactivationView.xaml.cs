/*
 * Window for manual deactivation, exported under its own type, whose only behaviour is opening
 * clicked hyperlinks through the shell.
 */
using System.Composition;
using System.Diagnostics;
using System.Windows.Navigation;
using UI.WpfCore.WindowSupport;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for NalpeironManualDeactivationView.xaml
    /// </summary>
    [Export]
    internal partial class NalpeironManualDeactivationView : GarsaliaWindow
    {
        public NalpeironManualDeactivationView()
        {
            InitializeComponent();
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Uri.ToString yields the unescaped address, which the shell passes to the default
            // handler.
            Process.Start(new ProcessStartInfo(e.Uri.ToString())
            {
                UseShellExecute = true
            });
            // Marking the event handled stops it routing further.
            e.Handled = true;
        }
    }
}
