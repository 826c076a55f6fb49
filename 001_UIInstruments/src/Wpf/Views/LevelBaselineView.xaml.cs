using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for LevelBaselineView.xaml
	/// </summary>
	[Export]
	public partial class LevelBaselineView : GarsaliaWindow
	{
		/// <summary>
		/// Exported for composition so the baseline window can be resolved by the container.
		/// </summary>
		public LevelBaselineView() : base()
		{
			InitializeComponent();
		}
	}
}
