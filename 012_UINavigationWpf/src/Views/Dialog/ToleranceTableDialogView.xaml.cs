/*
 * Dialog window exported through System.Composition so a container can create it; its load handler
 * calls PositionWindowUnderCursor with default arguments.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

/// <summary>
/// Interaction logic for ToleranceTableDialogView.xaml
/// </summary>
[Export]
public partial class ToleranceTableDialogView : GarsaliaWindow
{
    public ToleranceTableDialogView()
        : base(null)
    {
        InitializeComponent();
    }

    private void ToleranceTableDialogView_OnLoaded(object sender, RoutedEventArgs e)
    {
        this.PositionWindowUnderCursor();
    }
}
