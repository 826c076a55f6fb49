/*
 * Exported dialog code-behind whose Cancel handler stores DialogButton.Cancel on its view model
 * and closes the window; on load, it runs PositionWindowUnderCursor.
 */
using System.Composition;
using System.Windows;

using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Dialogs;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class CloudFitSettingsView
{
	public CloudFitSettingsView() : base(null)
	{
		InitializeComponent();
	}

	/// <summary>
	/// DataContext must be a CloudFitSettingsViewModel, and the result is recorded before Close is
	/// called.
	/// </summary>
	private void Cancel(object sender, RoutedEventArgs e)
	{
		(DataContext as CloudFitSettingsViewModel)!.DialogResult = DialogButton.Cancel;
		Close();
	}

	private void CloudFitSettingsView_OnLoaded(object sender, RoutedEventArgs e)
	{
		this.PositionWindowUnderCursor();
	}
}
