/*
 * Exported dialog code-behind that only initializes its XAML component and attaches no handlers.
 */
using System.Composition;

using UI.WpfCore.WindowSupport;


namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class DefaultGdtOptionsView
{

	public DefaultGdtOptionsView() : base(null)
	{
		InitializeComponent();
	}


}
