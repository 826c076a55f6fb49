/*
 * Code-behind for a control that only loads its XAML markup on construction.
 */
namespace UI.WpfCore.Colorizer;

public partial class AddNewStopControl
{
    public AddNewStopControl()
    {
        InitializeComponent();
    }
}
