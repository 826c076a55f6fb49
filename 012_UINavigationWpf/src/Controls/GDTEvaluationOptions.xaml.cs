/*
 * Code-behind that only loads this control's XAML-defined content when it is constructed.
 */
namespace UI.Navigation.Wpf.Controls;

public partial class GDTEvaluationOptions
{
    public GDTEvaluationOptions()
    {
        InitializeComponent();
    }
}
