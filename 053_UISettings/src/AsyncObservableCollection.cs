/*
 * Resolves the collection factory from the global container on every call and delegates creation
 * of the collection to it.
 */
using UI.Injection;
using UI.Interfaces;

// ReSharper disable once CheckNamespace
namespace UI.Settings
{
    public static class AsyncObservableCollection
    {
        public static IAsyncObservableCollection<T> Create<T>()
        {
            return IoC.Current.Container.GetInstance<IAsyncObservableCollectionFactory>().Create<T>();
        }
    }
}
