using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Base;
using UI.Graphics3D.ViewModels;
using UI.Interfaces.UI;
using UI.WpfCore.CoreLogic;

namespace UI.Graphics3D.Views
{
	/// <summary>
	/// Interaction logic for GraphicsControlsView.xaml
	/// </summary>
	public partial class GraphicsControlsView
	{
		public GraphicsControlsView()
		{
			InitializeComponent();
		}

		public double GetControlsWidth()
		{
			return ControlsDock.ActualWidth;
		}

		private void NewCustomView_OnClick(object sender, RoutedEventArgs e)
		{
			GraphicsPaneViewModel paneVm = (GraphicsPaneViewModel)DataContext;
			// The dialog is parented to the hosting window, which must implement IGarsaliaWindow or
			// the cast throws.
			var aWindow = this.FindAncestor<Window>();

			AddNewCustomViewViewModel addCustomViewVm = new AddNewCustomViewViewModel(paneVm.Facade, paneVm.GraphicsPane, new WindowParameters(null, true, (IGarsaliaWindow)aWindow, true, true));
			// The dialog is awaited asynchronously on the UI thread, so the click handler returns at once.
			// OnSavedViewsChanged then runs on the UI thread after the dialog closes.
			Dispatcher.InvokeAsync(async () =>
			{
				await addCustomViewVm.Show();
				paneVm.OnSavedViewsChanged();
			});
		}

		private void DeleteCustomView_OnClick(object sender, RoutedEventArgs e)
		{
			GraphicsPaneViewModel paneVm = (GraphicsPaneViewModel)DataContext;
			var aWindow = this.FindAncestor<Window>();

			DeleteCustomViewViewModel deleteCustomViewVm = new DeleteCustomViewViewModel(paneVm.Facade, new WindowParameters(null, true, (IGarsaliaWindow)aWindow, true, true));
			Dispatcher.InvokeAsync(async () =>
			{
				await deleteCustomViewVm.Show();
				paneVm.OnSavedViewsChanged();
			});
		}
	}
}
