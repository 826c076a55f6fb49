using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for AddToolingView.xaml
	/// </summary>
	[Export]
	public partial class AddToolingView : GarsaliaWindow
	{
		/// <summary>
		/// Exported for composition so the window can be resolved rather than constructed directly.
		/// </summary>
		public AddToolingView() : base()
		{
			InitializeComponent();
		}
	}
}
