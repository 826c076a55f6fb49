/*
 * Ellipse view for drawings. The constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    public partial class DrawingEllipseView : UserControl
    {
        public DrawingEllipseView()
        {
            InitializeComponent();
        }
    }
}
