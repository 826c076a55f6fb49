/*
 * Exported dialog code-behind that gives its Textbox keyboard focus during construction and runs
 * PositionWindowUnderCursor once the window has loaded.
 */
using System.Composition;
using System.Windows;

using UI.WpfCore;
using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class AddNewSettingsProfileView
{

	public AddNewSettingsProfileView() : base(null)
	{
		InitializeComponent();
		// Focus is requested after InitializeComponent because the Textbox field is only set once
		// the XAML has been loaded.
		Textbox.Focus();
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		this.PositionWindowUnderCursor();
	}
}
