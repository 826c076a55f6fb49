/*
 * Image view for drawings. The code-behind does no more than load its XAML layout in the
 * constructor.
 */
using GARSALIA.CAD;
using GARSALIA.Graphics;
using System.Windows.Controls;
using UI.Graphics3D;
using UI.WpfCore.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingImageView.xaml
    /// </summary>
    public partial class DrawingImageView : UserControl
    {
        public DrawingImageView()
        {
            InitializeComponent();
        }
    }
}
