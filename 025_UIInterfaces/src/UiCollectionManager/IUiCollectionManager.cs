/*
 * A disposable holder of an async observable collection of items.
 */
namespace UI.Interfaces.UiCollectionManager;

public interface IUiCollectionManager<T> : IDisposable
{
    IAsyncObservableCollection<T> Items { get; }

}
