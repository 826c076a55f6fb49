/*
 * Dialog window exported through System.Composition so a container can create it; when loaded, it
 * calls PositionWindowUnderCursor.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog.Colorization;

/// <summary>
/// Interaction logic for EditColorizerStopColorView.xaml
/// </summary>
[Export]
public partial class EditColorizerStopColorDialogView : GarsaliaWindow
{
    public EditColorizerStopColorDialogView()
        : base(null)
    {
        InitializeComponent();
    }

    private void Dialog_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Passes an offset of (0, 7.5) together with centred horizontal and top vertical
        // alignment.
        this.PositionWindowUnderCursor(new Point(0, 7.5), HorizontalAlignment.Center, VerticalAlignment.Top);
    }
}
