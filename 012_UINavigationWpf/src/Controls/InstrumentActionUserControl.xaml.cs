namespace UI.Navigation.Wpf.Controls;

/// <summary>
/// Interaction logic for InstrumentActionView.xaml
/// </summary>
public partial class InstrumentActionUserControl
{
    /// <summary>
    /// Initialises the XAML-defined instrument action control.
    /// </summary>
    public InstrumentActionUserControl()
    {
        InitializeComponent();
    }
}
