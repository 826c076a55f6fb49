/*
 * Declares an exported window that passes null to its base constructor and only loads its markup.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Views
{


	/// <summary>
	/// Interaction logic for WatchWindowToleranceView.xaml
	/// </summary>
	[Export]
	public  partial class WatchWindowToleranceView :GarsaliaWindow
	{
		public WatchWindowToleranceView()
			:base(null)
		{
			InitializeComponent();
		}
		
	}
}
