/*
 * Code-behind for the MiscControlStyles resource dictionary. InitializeComponent loads its XAML,
 * and a color editor click handler sets the bound ColorBindable's picker color to black, doing
 * nothing for other data contexts.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using UI.BusinessLogic.Bindables;

namespace UI.WpfCore.UIElements.Styles
{
    public partial class MiscControlStyles : ResourceDictionary
    {
        public MiscControlStyles()
        {
            this.InitializeComponent();
        }

        private void ColorEditor_SetColorBlackClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element && element.DataContext is ColorBindable colorBindable)
            {
                colorBindable.Color.PickerColor = Colors.Black;
            }
        }
    }
}
