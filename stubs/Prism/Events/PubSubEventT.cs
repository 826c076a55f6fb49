// Stand-in for Prism.Events.PubSubEvent<TPayload> of Prism.
namespace Prism.Events
{
    /// <summary>
    /// An event with a payload. Subscribers are held weakly unless they ask to be kept alive.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) =>
            Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive = false,
            Predicate<TPayload> filter = null) =>
            InternalSubscribe(action, filter, threadOption, keepSubscriberReferenceAlive);

        public virtual void Publish(TPayload payload) =>
            InternalPublish(a => ((Action<TPayload>)a)(payload), f => ((Predicate<TPayload>)f)(payload));

        public virtual void Unsubscribe(Action<TPayload> subscriber) => InternalUnsubscribe(subscriber);

        public virtual bool Contains(Action<TPayload> subscriber) => InternalContains(subscriber);
    }
}
