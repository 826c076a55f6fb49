/*
 * Exportable help window that closes itself when Escape is pressed and turns off the base window's
 * hotkey forwarding.
 */
using System.Composition;
using System.Windows.Input;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class ManipulateGraphicsHelpView : GarsaliaWindow
    {
        public ManipulateGraphicsHelpView()
            : base(null)
        {
            InitializeComponent();

            // The handler is subscribed for the window's lifetime; Escape closes the window and
            // any other key passes through unhandled.
            KeyDown += HandleEsc;
            ForwardHotkeys = false;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
