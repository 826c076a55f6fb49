using System.Windows.Controls;

namespace UI.WpfCore.PropertiesDialogTemplates
{
    /// <summary>
    ///     Interaction logic for SPCChartView.xaml
    /// </summary>
    public partial class SPCChartView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the XAML; the view holds no logic of its own.
        /// </summary>
        public SPCChartView() => InitializeComponent();
    }
}
