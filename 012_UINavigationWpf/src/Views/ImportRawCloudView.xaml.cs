/*
 * Import window with no code-behind logic beyond loading its markup.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class ImportRawCloudView : GarsaliaWindow
{
	public ImportRawCloudView()
	{
		InitializeComponent();
	}
}
