/*
 * Exported dialog code-behind that, once the window has loaded, runs the shared
 * PositionWindowUnderCursor helper with its default arguments.
 */
using System.Composition;
using System.Windows;

using UI.WpfCore;
using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class DeleteCloudNoiseView
{
	public DeleteCloudNoiseView() : base(null)
	{
		InitializeComponent();
	}

	private void DeleteCloudNoiseView_OnLoaded(object sender, RoutedEventArgs e)
	{
		this.PositionWindowUnderCursor();
	}
}
