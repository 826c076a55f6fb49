// Stand-in for Prism.Events.PubSubEvent of Prism.
namespace Prism.Events
{
    /// <summary>
    /// An event without a payload. Subscribers are held weakly unless they ask to be kept alive.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

        public SubscriptionToken Subscribe(Action action, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive = false) =>
            InternalSubscribe(action, null, threadOption, keepSubscriberReferenceAlive);

        public virtual void Publish() => InternalPublish(a => ((Action)a)(), _ => true);

        public virtual void Unsubscribe(Action subscriber) => InternalUnsubscribe(subscriber);

        public virtual bool Contains(Action subscriber) => InternalContains(subscriber);
    }
}
