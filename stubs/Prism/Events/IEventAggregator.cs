// Stand-in for Prism.Events.IEventAggregator of Prism.
namespace Prism.Events
{
    /// <summary>
    /// Hands out one instance per event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
