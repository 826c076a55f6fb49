/*
 * Exported dialog code-behind that runs PositionWindowUnderCursor with a (0, 5) offset on load and
 * fixes its width whenever its size changes.
 */
using System.Composition;
using System.Windows;

using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class ModifyColorizerDialogView
{
	public ModifyColorizerDialogView() : base(null)
	{
		InitializeComponent();
	}

	private void ModifyColorizationColorsView_OnLoaded(object sender, RoutedEventArgs e)
	{
		this.PositionWindowUnderCursor(new Point(0, 5));
	}

	private void ModifyColorizerDialogView_OnSizeChanged(object sender, SizeChangedEventArgs e)
	{
		// Every size change sets Width back to MinWidth, so only the height can stay changed.
		Width = MinWidth;
	}
}
