using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingColorBarView.xaml
    /// </summary>
    public partial class DrawingColorBarView : UserControl
    {
        /// <summary>
        /// Markup-only view; no code-behind logic.
        /// </summary>
        public DrawingColorBarView()
        {
            InitializeComponent();
        }
    }
}
