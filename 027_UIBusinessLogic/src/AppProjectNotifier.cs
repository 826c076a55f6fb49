/*
 * Shared, MEF-exported hub for project events: RegisterAppEvent wraps typed IFacade handlers into
 * its one AsyncEventManager, and FireAppEvent passes the payload through that manager to them.
 */
using System;
using System.Threading.Tasks;
using System.Composition;
using GARSALIA.Core;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
	[Export(typeof(IAppProjectNotify))]
	[Shared]
	public class AppProjectNotifier : IAppProjectNotify
	{
		public AppProjectNotifier()
		{
			EventManager = new AsyncEventManager<AppProjectEvent>(AppProjectEvent.AutoRecalculate);
		}

		public AsyncEventManager<AppProjectEvent> EventManager { get; }

		public IDisposable RegisterAppEvent(AppProjectEvent evt, Func<IFacade, Task> func)
		{
			// The manager hands the payload over as object, so it must be an IFacade.
			return EventManager.Register(evt, o => func((IFacade)o));
		}

		public Task FireAppEvent(AppProjectEvent evt, IFacade payload)
		{
			return EventManager.Fire(evt, payload);
		}
	}
}
