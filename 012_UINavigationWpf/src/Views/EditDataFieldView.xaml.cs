/*
 * Dialog window that, once its content has first rendered, puts keyboard focus on the first visual
 * child of InputField; Cancel closes it.
 */
using System.Composition;
using System.Windows;
using System.Windows.Media;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views;

[Export]
public partial class EditDataFieldView : GarsaliaWindow
{
	public EditDataFieldView()
	{
		InitializeComponent();

		ContentRendered += (sender, args) =>
						   {
							   // https://stackoverflow.com/questions/753940/cleanest-way-to-hookup-onload-event-for-a-wpf-window
							   UIElement firstControl = (UIElement)VisualTreeHelper.GetChild(InputField, 0);
							   firstControl.Focus();
						   };
	}

	private void Cancel(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
