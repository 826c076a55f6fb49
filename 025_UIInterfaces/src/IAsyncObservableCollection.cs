using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace UI.Interfaces
{

    /// <summary>
    /// Define an observable collection that is asynchronously done so modification does not occur
    /// on the main UI thread.  The ObservableCollection in .Net 4.5 does not permit cross thread access.  
    /// This one doesn't try to be ultra-high performance, but decouples things so that we could interact with
    /// the UI with cross threads.  Note on cross threading - one does not generally need to make an observable collection
    /// cross threadable.  It's quite useful in situations where we are, however.  
    /// </summary>
    public interface IAsyncObservableCollectionFactory
    {
        /// <summary>
        /// Creates collections that may be changed from any thread.
        /// </summary>
        IAsyncObservableCollection<T> Create<T>();
    }
    /// <summary>
    /// Defines an ObservableCollection that supports Add and Remove operations from any thread (the standard
    /// ObservableCollection does not contain Add() and Remove() to allow for this).  This particular implementation
    /// is simpler and to permits our drawing toys to add and remove in a cross-thread manner (which a regular Observable
    /// Collection will not allow).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IAsyncObservableCollection<T> : IList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// While the returned handle is alive, UI change notifications are held back; disposing it
        /// resumes them.
        /// </summary>
        IDisposable PauseCollectionUiUpdates { get; }
    }

}
