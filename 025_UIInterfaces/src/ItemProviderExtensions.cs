using System.Reactive;
using System.Reactive.Linq;
using UI.Interfaces.UiCollectionManager;

namespace UI.Interfaces;

/// <summary>
/// Observes the Updated event of an item provider.
/// </summary>
public static class ItemProviderExtensions
{
    public static IObservable<EventPattern<EventArgs>> ObserveUpdatedEvent<T>(this IItemProvider<T> provider) =>
        Observable.FromEventPattern<EventHandler, EventArgs>(h => provider.Updated += h, h => provider.Updated -= h);
}
