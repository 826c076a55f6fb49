using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingSelectionView.xaml
    /// </summary>
    public partial class DrawingSelectionView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML for the selection view.
        /// </summary>
        public DrawingSelectionView()
        {
            InitializeComponent();
        }
    }
}
