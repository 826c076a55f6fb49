/*
 * Code-behind for a user control that loads its XAML and exposes one bool dependency property,
 * UsedInGettingStarted, which defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for AddInstrumentUserControl.xaml
	/// </summary>
	public partial class AddInstrumentUserControl : UserControl
	{
		public AddInstrumentUserControl()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty UsedInGettingStartedProperty = DependencyProperty.Register(
			nameof(UsedInGettingStarted), typeof(bool), typeof(AddInstrumentUserControl), new PropertyMetadata(false));

		/// <summary>
		/// These accessors only wrap GetValue and SetValue, so bindings and XAML setters skip them.
		/// </summary>
		public bool UsedInGettingStarted
		{
			get => (bool)GetValue(UsedInGettingStartedProperty);
			set => SetValue(UsedInGettingStartedProperty, value);
		}
	}
}
