/*
 * Exportable dialog window that builds its markup content in the constructor and, once loaded,
 * places itself relative to the mouse cursor.
 */
using System.Composition;
using System.Windows;

using GARSALIA.Logging;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class SetInstrumentActionParametersView : GarsaliaWindow
    {
        public SetInstrumentActionParametersView()
            : base(null)
        {
            InitializeComponent();
        }

        private void SetInstrumentActionParametersView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The window is centred horizontally and top-aligned with a (0, 15) offset, smaller
            // than the (0, 20) the feature-extraction dialogs pass.
            this.PositionWindowUnderCursor(new Point(0, 15), HorizontalAlignment.Center, VerticalAlignment.Top);
        }
    }
}
