/*
 * Exported dialog code-behind implementing IView; on load, it runs PositionWindowUnderCursor with
 * an offset and alignment.
 */
using System.Composition;
using System.Windows;

using UI.Interfaces.UI;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;
using VerticalAlignment = System.Windows.VerticalAlignment;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class CreateOffsetPointsView : IView
{
	public CreateOffsetPointsView() : base(null)
	{
		InitializeComponent();
	}

	private void CreateOffsetPointsView_OnLoaded(object sender, RoutedEventArgs e)
	{
		// Passes a (0, 25) offset with centred horizontal and top vertical alignment, instead of
		// the argument-free call used by the other dialogs.
		this.PositionWindowUnderCursor(new Point(0, 25), HorizontalAlignment.Center, VerticalAlignment.Top);
	}
}
