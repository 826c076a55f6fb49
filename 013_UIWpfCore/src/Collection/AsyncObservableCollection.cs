/*
 * An ObservableCollection whose every change is sent to the dispatcher, run there under a private
 * lock, and waited for by the calling thread. The dispatcher is resolved once from the container
 * for each element type. PauseCollectionUiUpdates returns an object that turns off WPF collection
 * synchronization when it is created and turns it back on, with the same lock, when it is
 * disposed.
 */
using System.Collections.ObjectModel;
using System.Windows.Data;
using UI.Injection;

namespace UI.WpfCore.Collection;

public class AsyncObservableCollection<T> : ObservableCollection<T>, UI.Interfaces.IAsyncObservableCollection<T>
{
	private static readonly IDispatcher _dispatcher = IoC
		.Current?.Container.GetInstance<IDispatcher>();

	private readonly object _locker = new object();
	private static readonly IDispatcher Dispatcher = _dispatcher;

	/// <summary>
	/// Each read creates a new helper and pauses again, so it should be read once and disposed to
	/// resume.
	/// </summary>
	public IDisposable PauseCollectionUiUpdates =>
		new CollectionSynchronizationHelper(this);

	private void PushToUiThreadSynchronously(Action action)
	{
		ManualResetEvent actionInvokedOnUiThread = new ManualResetEvent(false);

		// The caller blocks until the action has run. The event is set in finally, and any
		// exception the action throws is caught, so the wait always ends.
		Dispatcher.BeginInvoke(() =>
		{
			try
			{
				action();
			}
			catch (Exception)
			{
			}
			finally
			{
				actionInvokedOnUiThread.Set();
			}
		});

		actionInvokedOnUiThread.WaitOne();
	}

	private void PauseUpdates()
	{
		PushToUiThreadSynchronously(() => BindingOperations.DisableCollectionSynchronization(this));
	}

	private void ResumeUpdates()
	{
		PushToUiThreadSynchronously(() => BindingOperations.EnableCollectionSynchronization(this, _locker));
	}

	private void Synchronize(Action action)
	{
		// The lock is taken on the dispatcher thread while the change runs, so changes from several
		// threads are applied one at a time. WPF bindings take this same lock once ResumeUpdates enables
		// synchronisation.
		PushToUiThreadSynchronously(() =>
		{
			lock (_locker)
			{
				action();
			}
		});
	}

	protected override void ClearItems()
	{
		Synchronize(() => base.ClearItems());
	}

	protected override void InsertItem(int index, T item)
	{
		Synchronize(() => base.InsertItem(index, item));
	}

	protected override void MoveItem(int oldIndex, int newIndex)
	{
		Synchronize(() => base.MoveItem(oldIndex, newIndex));
	}

	protected override void RemoveItem(int index)
	{
		Synchronize(() => base.RemoveItem(index));
	}

	protected override void SetItem(int index, T item)
	{
		Synchronize(() => base.SetItem(index, item));
	}

	/// <summary>
	/// Helper class that automatically resumes collection synchronization when disposed
	/// </summary>
	private class CollectionSynchronizationHelper : IDisposable
	{
		private readonly AsyncObservableCollection<T> _collection;

		public CollectionSynchronizationHelper(AsyncObservableCollection<T> collection)
		{
			_collection = collection;
			_collection.PauseUpdates();
		}

		public void Dispose()
		{
			_collection.ResumeUpdates();
		}
	}
}
