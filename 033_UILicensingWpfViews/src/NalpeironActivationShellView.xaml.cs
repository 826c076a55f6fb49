/*
 * Code-behind for the activation shell window, exported under its own type, which does nothing
 * beyond loading its XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for NalpeironActivationShellView.xaml
    /// </summary>
    [Export]
    internal partial class NalpeironActivationShellView : GarsaliaWindow
    {
        public NalpeironActivationShellView()
        {
            InitializeComponent();
        }
    }
}
