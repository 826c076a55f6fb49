/*
 * Code-behind for an exported dialog window, built with a null base argument, that places itself
 * under the mouse cursor once it has loaded.
 */
using System.Windows;
using System.Composition;
using System.Windows.Controls;
using UI.BusinessLogic;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Graphics3D.Wpf.Views
{
    [Export]
    public partial class DeleteCustomViewView : GarsaliaWindow
    {
        public DeleteCustomViewView() : base(null)
        {
            InitializeComponent();
        }

        private void DeleteCustomViewView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
    }
}
