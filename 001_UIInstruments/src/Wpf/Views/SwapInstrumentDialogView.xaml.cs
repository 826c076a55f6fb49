/*
 * Exported window for the swap instrument dialog whose constructor only loads its XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for SwapInstrumentDialogView.xaml
	/// </summary>
	[Export]
	public partial class SwapInstrumentDialogView : GarsaliaWindow
	{
		public SwapInstrumentDialogView() : base()
		{
			InitializeComponent();
		}
	}
}
