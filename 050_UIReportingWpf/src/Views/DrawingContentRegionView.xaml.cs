/*
 * Content region view for drawings. The code-behind only calls InitializeComponent to build its
 * XAML layout.
 */
using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingContentRegionView.xaml
    /// </summary>
    public partial class DrawingContentRegionView : UserControl
    {
        public DrawingContentRegionView()
        {
            InitializeComponent();
        }
    }
}
