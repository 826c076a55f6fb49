/*
 * Code-behind for a shared, exported color bar overlay control that only loads its markup.
 */
using System.Windows.Controls;
using CommonServiceLocator;
using System.Composition;
using System.Windows;
using System.Windows.Controls.Primitives;


namespace UI.Graphics3D.Wpf.Views
{
    [Export, Shared]
    public partial class ColorBarOverlayView : UserControl
    {
        public ColorBarOverlayView()
        {
            InitializeComponent();
        }
    }
}
