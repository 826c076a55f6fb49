/*
 * Callout view. Its content comes entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace UI.Reporting.Wpf.Views
{
    public partial class DrawingCalloutView : UserControl
    {
        public DrawingCalloutView()
        {
            InitializeComponent();
        }
    }
}
