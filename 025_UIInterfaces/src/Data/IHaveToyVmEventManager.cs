/*
 * Exposes an event manager typed for toy view model events.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;

public interface IHaveToyVmEventManager
{
    EventManager<ToyVmEvent> EventManager { get; }
}
