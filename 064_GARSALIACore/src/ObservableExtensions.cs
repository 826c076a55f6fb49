using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Linq;
using GARSALIA.Logging;

namespace GARSALIA.Core
{
    /// <summary>
    /// Turns change notifications into observables and runs tasks without awaiting them.
    /// </summary>
    public static class ObservableExtensions
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ObservableExtensions));

        public static IObservable<EventPattern<PropertyChangedEventArgs>> ObservePropertyChanged(this INotifyPropertyChanged source) =>
            Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                h => source.PropertyChanged += h, h => source.PropertyChanged -= h);

        /// <summary>The property changes of all sources, merged.</summary>
        public static IObservable<EventPattern<PropertyChangedEventArgs>> ObserveAnyPropertyChanged(this IEnumerable<INotifyPropertyChanged> sources) =>
            sources.Where(s => s != null).Select(s => s.ObservePropertyChanged()).Merge();

        public static IObservable<EventPattern<NotifyCollectionChangedEventArgs>> ObserveCollectionChanged(this INotifyCollectionChanged source) =>
            Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                h => source.CollectionChanged += h, h => source.CollectionChanged -= h);

        /// <summary>Lets the task run on; a failure is logged instead of being lost.</summary>
        public static void FireAndForget(this Task task) =>
            task?.ContinueWith(t => logger.Error("Fire-and-forget task failed", t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
}
