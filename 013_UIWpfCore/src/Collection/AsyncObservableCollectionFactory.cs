using System.Composition;
using UI.Interfaces;

namespace UI.WpfCore.Collection;

/// <summary>
/// Provides an implementation of IAsyncObservableCollectionFactory that constructs collections whose changes
/// are applied on the UI dispatcher.
/// </summary>
[Export(typeof(IAsyncObservableCollectionFactory))]
[Shared]
public class AsyncObservableCollectionFactory : IAsyncObservableCollectionFactory
{
	/// <summary>
	/// Every call returns a new, empty collection. [Shared] applies to the factory instance only.
	/// </summary>
	public IAsyncObservableCollection<T> Create<T>()
	{
		return new AsyncObservableCollection<T>();
	}
}
