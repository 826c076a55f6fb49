/*
 * Base for property panels that hold a lock-guarded list of toy view models and route changes to
 * that list through a packet queue. Public calls mostly just enqueue packets. PacketHandler then
 * works through each batch in order, updates _items under the write lock, and calls the abstract
 * Rebuild once at the end if any packet changed the item set. Properties read _items under the
 * read lock, so they can be read while the handler writes. Subclasses supply Rebuild, RebuildCheck
 * and the swap decision. Disposal clears the items, stops the queue and drops the event
 * subscriptions.
 */
#nullable enable

using System;
using System.Composition;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Prism.Commands;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.Commands;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;


namespace UI.Navigation.ViewModels.Tree
{
    public abstract class PropertyPanelViewModelBase : PaneViewModelBase, IPropertyPanel
    {
        private static readonly GARSALIA.Logging.ILogIt _logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("PropertyPanelViewModelBase");

        #region Fields

        /// <summary>
        /// Guards _items. The title, FirstNodeDescriptor, AnyLocked, HasItems and the rename
        /// handler take the read lock. The packet handler and OnDispose take the write lock. The
        /// lock is created without recursion support, so code that already holds it must not enter
        /// it again.
        /// </summary>
        protected readonly ReaderWriterLockSlim _itemsLock = new ();
        /// <summary>
        /// Guarded by lock(_multiProperties), not _itemsLock. EnableMultiEditRefreshes reads this
        /// list under that lock, and SubMapViewModel clears it under that lock.
        /// </summary>
        protected readonly List<IRefreshable> _multiProperties;
        /// <summary>
        /// Disposed and emptied by a subclass Rebuild, as SubMapViewModel does.
        /// </summary>
        protected readonly List<IDisposable> _refreshTokens;
        protected readonly List<IToyViewModel> _items;
        protected readonly NQueueAdvanced<object> _queue;
        private readonly IDisposable _toyRenamedEventToken;
        /// <summary>
        /// Only written in this class, by SuppressMultiEditRefreshes and EnableMultiEditRefreshes.
        /// </summary>
        protected bool _suppressRefreshes;

        #endregion // Fields

        #region Construction

        protected PropertyPanelViewModelBase(IFacade facade)
            : base(facade)
        {
            _items = new List<IToyViewModel>();
            _refreshTokens = new List<IDisposable>();
            _multiProperties = new List<IRefreshable>();

            // These three packet types go to the queue as a separate set. RemoveObjectsPacket and
            // SwapToyAndRebuildPacket are not in it.
            var jumpPackets = new HashSet<Type>()
                                  {
                                      typeof( LockStateChangedPacket )
                                      , typeof( RebuildCheckPacket )
                                      , typeof( RebuildPacket )
                                  };
            _queue = new NQueueAdvanced<object>( PacketHandler, "PropertyMapQueue", jumpPackets, false, ThreadPriority.Normal );

            // The title names the toy only when exactly one item is loaded, so a rename matters
            // only in that case. The flag is taken under the read lock and the event is raised
            // after releasing it. A handler that reads TitleForPropertiesWindow enters the read
            // lock again, which the non-recursive lock would reject if it were still held.
            _toyRenamedEventToken = facade.EventAggregator.GetEvent<ToyRenamedEvent>().Subscribe(
                                                                                                 ( renamedToy ) =>
                                                                                                 {
                                                                                                     var raiseTitle = false;
                                                                                                     _itemsLock.EnterReadLock();
                                                                                                     try
                                                                                                     {
                                                                                                         if ( _items.Count == 1 && _items[ 0 ].GetToy() == renamedToy )
                                                                                                         {
                                                                                                             raiseTitle = true;
                                                                                                         }
                                                                                                     }
                                                                                                     finally
                                                                                                     {
                                                                                                         _itemsLock.ExitReadLock();
                                                                                                     }

                                                                                                     if ( raiseTitle )
                                                                                                     {
                                                                                                         RaisePropertyChanged( nameof( TitleForPropertiesWindow ) );
                                                                                                     }
                                                                                                 });

            // Swaps reported by the building change handler are queued through UpdateForToySwap.
            // OnDispose unsubscribes.
            Facade.BuildingChangeHandler.OnToyViewModelSwapped += UpdateForToySwap;
        }

        #endregion // Construction

        #region Public Properties

        /// <summary>
        /// Created with Events.Disposed and disposed in OnDispose.
        /// </summary>
        public AsyncEventManager<Events> EventManager { get; } = new ( Events.Disposed );

        public string TitleForPropertiesWindow
        {
            get
            {
                var baseName = Strings.Properties;

                _itemsLock.EnterReadLock();
                try
                {
                    // With 0 items the title is the plain base text. With 1 item it is the base
                    // text plus " [name]". With, say, 3 items the localized format gets 3 as
                    // argument 0 and the base text as argument 1, and "{1} " puts the base text in
                    // front.
                    return _items.Count switch
                           {
                               0 => baseName
                               , 1 => baseName + " [" + _items[ 0 ].GetToy().Name + "]"
                               , _ => string.Format( "{1} " + PropertyStrings.__0__items_, _items.Count, baseName )
                           };
                }
                finally
                {
                    _itemsLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Returns the first item only when every item shares its IconResource. It returns null for
        /// an empty list or mixed icons; for example, two items with different icons give null.
        /// </summary>
        public IToyViewModel? FirstNodeDescriptor
        {
            get
            {
                _itemsLock.EnterReadLock();
                try
                {
                    var fType = _items.FirstOrDefault();
                    if ( fType != null && _items.All( i => i.IconResource == fType.IconResource ) )
                    {
                        return fType;
                    }
                }
                finally
                {
                    _itemsLock.ExitReadLock();
                }
                
                return null;
            }
        }

        /// <summary>
        /// True when any loaded item is LockedByUser. The change is announced when a
        /// LockStateChangedPacket is handled.
        /// </summary>
        public bool AnyLocked
        {
            get
            {
                _itemsLock.EnterReadLock();
                try
                {
                    return _items.Any(t => t.LockedByUser);
                }
                finally
                {
                    _itemsLock.ExitReadLock();
                }
            }
        }

        public bool HasItems
        {
            get
            {
                _itemsLock.EnterReadLock();
                try
                {
                    return _items.Any();
                }
                finally
                {
                    _itemsLock.ExitReadLock();
                }
            }
        }

        #endregion // Public Properties

        #region Public Methods

        /// <summary>
        /// The swap is queued rather than applied here, so it runs in order with the load and
        /// remove packets already waiting.
        /// </summary>
        public void UpdateForToySwap( IToyViewModel oldVm, IToyViewModel newVm )
        {
            _queue.Enqueue( new SwapToyAndRebuildPacket{ NewViewModel = newVm, OldViewModel = oldVm } );
        }

        public void WaitForPanelToLoad()
        {
            _queue.WaitForQueueToCatchUp();
        }

        public void SuppressMultiEditRefreshes()
        {
            _suppressRefreshes = true;
        }

        /// <summary>
        /// Clears the flag and requests a refresh of the collected multi-edit properties, skipping
        /// null entries, while holding the list's lock. It then queues a RebuildCheckPacket, so
        /// RebuildCheck runs after the packets already queued.
        /// </summary>
        public void EnableMultiEditRefreshes()
        {
            _suppressRefreshes = false;
            lock ( _multiProperties )
            {
                Facade.RequestRefresh( _multiProperties.Where( mp => mp != null ) );
            }
            _queue.Enqueue( new RebuildCheckPacket() );
        }

        /// <summary>
        /// The packet copies the set when it is built, so later changes the caller makes to
        /// toyVmsToRemove do not alter the queued removal.
        /// </summary>
        public void RemoveItemsFromPanel( HashSet<IToyViewModel> toyVmsToRemove )
        {
            _queue.Enqueue( new RemoveObjectsPacket( toyVmsToRemove ) );
        }

        /// <summary>
        /// A null toLoad leaves _items as it is, and null entries are dropped before Synchronize.
        /// The handler requests a Rebuild either way.
        /// </summary>
        private void LoadItemsBeforeRebuild( ICollection<IToyViewModel>? toLoad )
        {
            if ( toLoad != null )
            {
                _itemsLock.EnterWriteLock();
                try
                {
                    _items.Synchronize( toLoad.Where(i => i != null).ToList() );
                }
                finally
                {
                    _itemsLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Returns false, and so requests no Rebuild, when none of the current items is in
        /// toRemove. Example: items {A, B} with toRemove {C} returns false; toRemove {B, C} leaves
        /// {A} and returns true. Except yields distinct elements, so duplicate items collapse to
        /// one.
        /// </summary>
        private bool RemoveItemsBeforeRebuild( HashSet<IToyViewModel> toRemove )
        {
            _itemsLock.EnterWriteLock();
            try
            {
                // don't bother rebuilding if we aren't remove anything we have
                if ( _items.All( vm => !toRemove.Contains( vm ) ) )
                {
                    return false;
                }

                var newItems = _items.Except( toRemove ).ToList();
                _items.Synchronize( newItems );
            }
            finally
            {
                _itemsLock.ExitWriteLock();
            }

            return true;
        }

        /// <summary>
        /// Queued as a RebuildPacket, so the items are replaced and the panel rebuilt when the
        /// handler reaches it.
        /// </summary>
        public void LoadItems( ICollection<IToyViewModel> toLoad )
        {
            _queue.Enqueue( new RebuildPacket( toLoad, false ) );
        }

        public void OnLockStateChanged()
        {
            _queue.Enqueue( new LockStateChangedPacket() );
        }

        #endregion // Public Methods

        #region Private and Protected Methods

        /// <summary>
        /// Return true when the swap affects this panel. The handler then runs Rebuild once at the
        /// end of the batch.
        /// </summary>
        protected abstract bool UpdateForToySwapIfNeeded( IToyViewModel oldVm, IToyViewModel newVm );

        /// <summary>
        /// Called at most once per batch, after every packet in it has been handled, and only if a
        /// load, a matching remove or a swap asked for it.
        /// </summary>
        protected abstract void Rebuild();

        /// <summary>
        /// Called inline for each RebuildCheckPacket, before that batch's Rebuild.
        /// </summary>
        protected abstract void RebuildCheck();

        protected class RebuildCheckPacket
        {}

        protected class RemoveObjectsPacket
        {
            public RemoveObjectsPacket( HashSet<IToyViewModel> toRemove )
            {
                ToRemove = new HashSet<IToyViewModel>( toRemove );
            }

            public HashSet<IToyViewModel> ToRemove { get; }
        }

        private class RebuildPacket
        {
            public RebuildPacket(ICollection<IToyViewModel>? toLoad, bool evenIfClosed)
            {
                ToLoad = toLoad;
                EvenIfClosed = evenIfClosed;
            }

            public ICollection<IToyViewModel>? ToLoad { get; }
            public bool EvenIfClosed { get; }
        }

        private class LockStateChangedPacket
        {}

        /// <summary>
        /// Each packet runs in its own try, so an exception is logged and the remaining packets
        /// still run. Rebuild is deferred and sits outside the try. Example: a batch of a
        /// RebuildPacket, a LockStateChangedPacket and a RemoveObjectsPacket matching nothing loads
        /// the items, raises AnyLocked, and rebuilds once.
        /// </summary>
        private void PacketHandler( List<object> packets ) 
        {
            var needToLoad = false;

            foreach ( var packet in packets )
            {
                try
                {
                    switch ( packet )
                    {
                        case RebuildCheckPacket:
                        {
                            RebuildCheck();

                            break;
                        }

                        case RemoveObjectsPacket roPacket:
                        {
                            if ( RemoveItemsBeforeRebuild( roPacket.ToRemove ) )
                            {
                                needToLoad = true;
                            }

                            break;
                        }

                        case RebuildPacket rPacket:
                        {
                            LoadItemsBeforeRebuild( rPacket.ToLoad );
                            // Set even when ToLoad is null, so a rebuild of the current items
                            // still happens.
                            needToLoad = true;

                            break;
                        }

                        case LockStateChangedPacket lPacket:
                        {
                            RaisePropertyChanged( nameof( AnyLocked ) );

                            break;
                        }

                        case SwapToyAndRebuildPacket sPacket:
                        {
                            if ( UpdateForToySwapIfNeeded( sPacket.OldViewModel, sPacket.NewViewModel ) )
                            {
                                needToLoad = true;
                            }

                            break;
                        }
                    }
                }
                catch ( Exception ex )
                {
                    _logger.Error( ex.ToString() );
                }
            }
            
            if ( needToLoad )
            {
                Rebuild();
            }
            
        }
        #endregion // Private Methods

        #region Disposable

        /// <summary>
        /// Loaded and OnModelChanged share ItemsChanged's value, so the three cannot be told apart.
        /// Disposed is 0.
        /// </summary>
        public enum Events { Disposed, ItemsChanged, Loaded = ItemsChanged, OnModelChanged = ItemsChanged }

        public bool IsDisposed => _disposed;

        /// <summary>
        /// Items are cleared under the write lock before the queue and subscriptions are disposed.
        /// The lock itself is disposed last, after base.OnDispose. A property read after that
        /// throws ObjectDisposedException.
        /// </summary>
        protected override void OnDispose()
        {
            _itemsLock.EnterWriteLock();
            try
            {
                _items.Clear();
            }
            finally
            {
                _itemsLock.ExitWriteLock();
            }

            _queue.Dispose();
            _toyRenamedEventToken.Dispose();
            EventManager.Dispose();

            Facade.BuildingChangeHandler.OnToyViewModelSwapped -= UpdateForToySwap;

            base.OnDispose();
            _itemsLock.Dispose();
        }

        #endregion // Disposable

        #region Culture Changed

        /// <summary>
        /// The title is built from localized strings, so it is re-announced when the culture
        /// changes.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged( nameof( TitleForPropertiesWindow ) );
        }

        #endregion // Culture Changed
    }
}
