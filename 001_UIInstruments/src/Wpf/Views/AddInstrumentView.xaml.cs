using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for AddInstrumentView.xaml
	/// </summary>
	[Export]
	public partial class AddInstrumentView : GarsaliaWindow
	{
		/// <summary>
		/// Exported for composition so the window can be resolved rather than constructed directly.
		/// </summary>
		public AddInstrumentView() : base()
		{
			InitializeComponent();
		}
	}
}
