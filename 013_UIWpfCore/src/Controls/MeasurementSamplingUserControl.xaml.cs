/*
 * Code-behind for a sampling user control; its only job is to load the XAML-defined layout in its
 * constructor.
 */
using System.Windows.Controls;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// Interaction logic for MeasurementSamplingUserControl.xaml
    /// </summary>
    public partial class MeasurementSamplingUserControl : UserControl
    {
        public MeasurementSamplingUserControl()
        {
            InitializeComponent();
        }
    }
}
