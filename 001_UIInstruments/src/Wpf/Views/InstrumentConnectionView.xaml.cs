/*
 * Window for instrument connections whose code-behind filters typed input, cancelling it by
 * marking the event handled unless it ends in a digit or a dot.
 */
using System.Composition;
using System.Linq;
using System.Windows.Input;
using UI.WpfCore.WindowSupport;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for InstrumentConnectionView.xaml
	/// </summary>
	[Export]
	public partial class InstrumentConnectionView : GarsaliaWindow
	{
		public InstrumentConnectionView() : base()
		{
			InitializeComponent();
		}

		private void RadMaskedInputBase_OnValueChanging(object sender, TextCompositionEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Text))
			{
				return;
			}
			// Only the last character is checked, so "a" is blocked while "5" and "." pass.
			var lastChar = e.Text.ToString().Last();
			if (!char.IsNumber(lastChar) && lastChar != '.')
			{
				e.Handled = true;
			}
		}
	}
}
