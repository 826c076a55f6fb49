/*
 * Registers async handlers for each AppProjectEvent, returning an IDisposable, and fires an event
 * for a facade.
 */
using System;
using System.Threading.Tasks;
using UI.Interfaces.Data;

namespace UI.Interfaces
{
    public interface IAppProjectNotify
    {
        IDisposable RegisterAppEvent(AppProjectEvent evt, Func<IFacade, Task> action);

        Task FireAppEvent(AppProjectEvent evt, IFacade facade);
    }
}
