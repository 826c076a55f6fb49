// Stand-in for Prism.Events.EventBase of Prism.
namespace Prism.Events
{
    /// <summary>
    /// Keeps the subscriptions of one event and calls them on the thread each asked for.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<(SubscriptionToken Token, DelegateReference Action, DelegateReference Filter, ThreadOption Option)> _subscriptions = new();

        /// <summary>The UI thread's context, set by the aggregator; UIThread subscribers are posted to it.</summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Delegate action, Delegate filter, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            ArgumentNullException.ThrowIfNull(action);
            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
            {
                throw new InvalidOperationException("To use the UIThread option, the EventAggregator must be made on the UI thread.");
            }
            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add((token, new DelegateReference(action, keepSubscriberReferenceAlive),
                    filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive), threadOption));
            }
            return token;
        }

        /// <summary>
        /// Calls every live subscriber whose filter passes; subscribers whose target was collected are dropped.
        /// </summary>
        protected void InternalPublish(Action<Delegate> call, Func<Delegate, bool> passes)
        {
            List<(SubscriptionToken Token, DelegateReference Action, DelegateReference Filter, ThreadOption Option)> live;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Action.Target == null || s.Filter != null && s.Filter.Target == null);
                live = _subscriptions.ToList();
            }
            foreach (var subscription in live)
            {
                var action = subscription.Action.Target;
                var filter = subscription.Filter?.Target;
                if (action == null || subscription.Filter != null && (filter == null || !passes(filter)))
                {
                    continue;
                }
                switch (subscription.Option)
                {
                    case ThreadOption.UIThread:
                        SynchronizationContext.Post(_ => call(action), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => call(action));
                        break;
                    default:
                        call(action);
                        break;
                }
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Token == token);
            }
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Action.TargetEquals(action));
            }
        }

        protected bool InternalContains(Delegate action)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.Action.TargetEquals(action));
            }
        }
    }
}
