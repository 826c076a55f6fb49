/*
 * Wizard step shown after a successful activation, exported under its interface so that
 * composition resolves it by that contract.
 */
using System.Composition;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for NalpeironActivationSuccessfulView.xaml
    /// </summary>
    [Export(typeof(INalpeironActivationSuccessfulView))]
    internal partial class NalpeironActivationSuccessfulView : WizardViewBase, INalpeironActivationSuccessfulView
    {
        public NalpeironActivationSuccessfulView()
        {
            InitializeComponent();
        }
    }
}
