using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingLineView.xaml
    /// </summary>
    public partial class DrawingLineView : UserControl
    {
        /// <summary>
        /// Markup-only view; the line is defined in the XAML.
        /// </summary>
        public DrawingLineView()
        {
            InitializeComponent();
        }
    }
}
