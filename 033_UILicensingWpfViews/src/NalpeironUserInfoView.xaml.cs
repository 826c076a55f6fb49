/*
 * Wizard step for user information, exported under its interface and marked Shared, so the
 * container gives every import the same instance.
 */
using System.Composition;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for NalpeironUserInfoView.xaml
    /// </summary>
    [Export(typeof(INalpeironUserInfoView))]
    [Shared]
    internal partial class NalpeironUserInfoView : WizardViewBase, INalpeironUserInfoView
    {
        public NalpeironUserInfoView()
        {
            InitializeComponent();
        }
    }
}
