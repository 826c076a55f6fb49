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
/// Interaction logic for EditToleranceDialogView.xaml
/// </summary>
[Export]
public partial class EditToleranceDialogView : GarsaliaWindow
{
    public EditToleranceDialogView()
        : base(null)
    {
        InitializeComponent();
    }

    private void EditToleranceDialogView_OnLoaded(object sender, RoutedEventArgs e)
    {
        this.PositionWindowUnderCursor();
    }
}
