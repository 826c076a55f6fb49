using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingRectangleView.xaml
    /// </summary>
    public partial class DrawingRectangleView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML for the rectangle view.
        /// </summary>
        public DrawingRectangleView()
        {
            InitializeComponent();
        }
    }
}
