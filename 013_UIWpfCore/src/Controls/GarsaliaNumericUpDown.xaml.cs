/*
 * Forwards up and down actions to an IIterativeValue data context: clicks and the Up or Down key
 * call its step methods, and pressing or releasing a RepeatButton runs its drag start and end
 * commands with no parameter. When the data context is not an IIterativeValue, each handler
 * returns without doing anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UI.Interfaces.Data;

namespace UI.WpfCore.Controls
{
	/// <summary>
	/// Interaction logic for GarsaliaNumericUpDown.xaml
	/// </summary>
	public partial class GarsaliaNumericUpDown
	{
		public static readonly DependencyProperty AreButtonsTabStopsProperty =
			DependencyProperty.Register(nameof(AreButtonsTabStops), typeof(bool), typeof(GarsaliaNumericUpDown), new PropertyMetadata(false));

		public GarsaliaNumericUpDown()
		{
			InitializeComponent();
		}

		public bool AreButtonsTabStops
		{
			get { return (bool)GetValue(AreButtonsTabStopsProperty); }
			set { SetValue(AreButtonsTabStopsProperty, value); }
		}

		public NTextBox TextBox => InnerTextBox;

		private void increase_Click(object sender, RoutedEventArgs e)
		{
			if (DataContext is not IIterativeValue item)
			{
				return;
			}

			item.OnIncreaseStep();
		}

		private void increase_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Only Up is acted on; it is marked handled before stepping so no later handler also
			// processes it, and every other key passes on untouched.
			if (!e.Key.Equals(Key.Up))
			{
				return;
			}

			e.Handled = true;
			increase_Click(sender, e);
		}

		private void decrease_Click(object sender, RoutedEventArgs e)
		{
			if (DataContext is not IIterativeValue item)
			{
				return;
			}

			item.OnDecreaseStep();
		}

		private void decrease_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (!e.Key.Equals(Key.Down))
			{
				return;
			}

			e.Handled = true;
			decrease_Click(sender, e);
		}

		private void button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Reads the pressed button's own data context; the cast requires these two handlers to
			// be attached only to RepeatButton instances.
			if (((RepeatButton)sender).DataContext is not IIterativeValue item)
			{
				return;
			}

			item.OnDragStarted.Execute(null);
		}

		private void button_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (((RepeatButton)sender).DataContext is not IIterativeValue item)
			{
				return;
			}

			item.OnDragEnded.Execute(null);
		}
	}
}
