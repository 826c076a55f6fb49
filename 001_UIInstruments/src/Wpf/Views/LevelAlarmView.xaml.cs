using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for LevelAlarmView.xaml
	/// </summary>
	[Export]
	public partial class LevelAlarmView : GarsaliaWindow
	{
		/// <summary>
		/// Exported for composition so the alarm window can be resolved by the container.
		/// </summary>
		public LevelAlarmView() : base()
		{
			InitializeComponent();
		}
	}
}
