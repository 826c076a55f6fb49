/*
 * Exportable dialog window that puts keyboard focus on its X-component text box when constructed
 * and moves itself under the mouse cursor once loaded.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore;
using UI.WpfCore.Controls;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class EditNormalVectorView : GarsaliaWindow
    {
        public EditNormalVectorView()
            : base(null)
        {
            InitializeComponent();
            // This call must come after InitializeComponent, because VectorXTextBox only exists
            // once the markup is built.
            VectorXTextBox.Focus();
        }

        private void EditNormalVectorView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
    }
}
