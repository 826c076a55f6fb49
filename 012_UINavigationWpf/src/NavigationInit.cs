/*
 * Starts the navigation shell by resolving the instrument ribbon view model and then showing the
 * status bar, title bar and ribbon bar in that order, each awaited before the next. After that it
 * subscribes to the facade error-set event, so each publication opens a new error-set chart
 * window.
 */
using System.Threading.Tasks;
using Prism.Events;
using UI.BusinessLogic;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels;
using UI.Navigation.ViewModels.Ribbon;
using UI.WpfCore.ViewModels;

namespace UI.Navigation.Wpf;

class NavigationInit : IGarsaliaModule
{
	public async Task Initialize()
	{
		IoC.GetInstance<InstrumentRibbonViewModel>();
		StatusBarViewModel statusBarVm = new StatusBarViewModel();
		await statusBarVm.Show();
		TitleBarViewModel titleBarVm = IoC.GetInstance<TitleBarViewModel>();
		await titleBarVm.Show();
		RibbonBarViewModel ribbonBarVm = new RibbonBarViewModel();
		await ribbonBarVm.Show();
		// The true argument asks Prism to hold a strong reference to the handler, so it is not
		// collected while this module lives.
		IoC.GetInstance<IEventAggregator>().GetEvent<OnFacadeOpenReportErrorSet>().Subscribe(OnFacadeErrorSet, true);
	}

	private async void OnFacadeErrorSet(IFitDetailsBindable obj)
	{
		ErrorSetChartWindowViewModel errorSetVM = new ErrorSetChartWindowViewModel();
		errorSetVM.FacadeHolder = obj;
		errorSetVM.Facade = obj.Facade;
		await errorSetVM.Show();
	}
}
