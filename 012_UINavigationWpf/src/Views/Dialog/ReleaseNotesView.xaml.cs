/*
 * Exportable window that shows its markup-defined content and closes when Escape is pressed.
 * Unlike the graphics help window, it leaves hotkey forwarding unchanged.
 */
using System.Composition;
using System.Windows.Input;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    /// <summary>
    /// Interaction logic for ReleaseNotesView.xaml
    /// </summary>
    [Export]
    public partial class ReleaseNotesView : GarsaliaWindow
    {
        public ReleaseNotesView()
            : base(null)
        {
            InitializeComponent();

            KeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            // Any other key is ignored here.
            if (e.Key == Key.Escape)
                Close();
        }
    }
}
