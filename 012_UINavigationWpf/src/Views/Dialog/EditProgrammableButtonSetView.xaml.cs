/*
 * Exportable dialog window that builds its markup content in the constructor and moves itself
 * under the mouse cursor when its load handler runs.
 */
using System.Composition;

using System.Windows;
using GARSALIA.Logging;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class EditProgrammableButtonSetView : GarsaliaWindow
    {
        public EditProgrammableButtonSetView()
            : base(null)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler's name mentions a user control, but the call positions this whole window.
        /// </summary>
        private void EditProgrammableButtonsUserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
    }
}
