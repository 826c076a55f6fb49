/*
 * Exported dialog window that closes on Escape or on its cancel handler. Once loaded, it positions
 * itself relative to the mouse cursor.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.Views;

/// <summary>Interaction logic for Window.xaml</summary>
[Export]
public partial class ExtractMultipleHolesFromCadView : GarsaliaWindow
{
    public ExtractMultipleHolesFromCadView () : base(null)
    {
        InitializeComponent();

        KeyDown += (sender, args) =>
                   {
                       // Escape closes the window straight away, with no other handling.
                       if (args.Key == Key.Escape)
                       {
                           Close();
                       }
                   };
    }

    private void ExtractMultipleHolesFromCadView_OnLoaded (object sender, RoutedEventArgs e)
    {
        // Offset (0, 20) with centered horizontal and top vertical alignment is passed to the
        // cursor-based placement.
        this.PositionWindowUnderCursor(new Point(0, 20), HorizontalAlignment.Center, VerticalAlignment.Top);
    }

    private void Cancel (object sender, RoutedEventArgs e)
    {
        Close();
    }
}
