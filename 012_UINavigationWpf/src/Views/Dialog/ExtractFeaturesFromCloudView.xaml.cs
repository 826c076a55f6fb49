/*
 * Exportable dialog window that builds its markup content in the constructor and, once loaded,
 * places itself relative to the mouse cursor.
 */
using System.Composition;

using System.Windows;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class ExtractFeaturesFromCloudView : GarsaliaWindow
    {
        public ExtractFeaturesFromCloudView()
            : base(null)
        {
            InitializeComponent();
        }

        private void ExtractFeaturesFromCloudView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The window is centred horizontally and top-aligned against the cursor with a (0, 20)
            // offset, the same arguments the CAD extraction dialog uses.
            this.PositionWindowUnderCursor(new Point(0, 20), HorizontalAlignment.Center, VerticalAlignment.Top);
        }
    }
}
