/*
 * Exported rename dialog code-behind that focuses its Textbox right after initialization.
 */
using System.Composition;

using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

[Export]
public partial class BulkRenameView
{
	public BulkRenameView() : base(null)
	{
		InitializeComponent();
		
		Textbox.Focus();
	}
}
