/*
 * Code-behind for a color picker control that only loads its XAML markup.
 */
namespace UI.WpfCore.Colorizer
{
    public partial class AboveAndBelowColorPicker
    {
        public AboveAndBelowColorPicker()
        {
            InitializeComponent();
        }
    }
}
