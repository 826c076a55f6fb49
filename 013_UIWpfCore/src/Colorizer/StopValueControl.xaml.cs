/*
 * Code-behind for a control that only loads its XAML markup.
 */
namespace UI.WpfCore.Colorizer
{
    public partial class StopValueControl
    {
        public StopValueControl()
        {
            InitializeComponent();
        }
    }
}
