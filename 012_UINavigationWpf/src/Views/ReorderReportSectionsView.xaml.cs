/*
 * Window code-behind that forwards hotkeys and opens at the mouse cursor.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views;

/// <summary>
/// Interaction logic for ReorderReportSectionsView.xaml
/// </summary>
[Export]
public partial class ReorderReportSectionsView : GarsaliaWindow
{
    public ReorderReportSectionsView() : base()
	{
		InitializeComponent();
		this.ForwardHotkeys = true;
    }

    private void ReorderReportSectionsView_OnLoaded(object sender, RoutedEventArgs e)
    {
		// Positioning waits for Loaded, when the window's size has been laid out.
		this.PositionWindowUnderCursor();
    }
}
