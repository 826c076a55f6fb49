/*
 * Keeps a selection collection that changes only through packets put on an NQueue.
 * SelectionChanged enqueues a packet of added items, removed items and a clear flag. HandlePacket
 * later applies each batch in queue order. Dispose releases the queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using UI.Settings;

namespace UI.BusinessLogic.Helpers
{
    public class SelectionManagerBase<TSelectable> : IDisposable where TSelectable : class
    {
        /// <summary>
        /// One change request. Null lists mean nothing to add or remove.
        /// </summary>
        private class SelectionChangedPacket
        {
            public List<TSelectable> Added { get; set; }
            public List<TSelectable> Removed { get; set; }
            public Boolean ClearAll { get; set; }
        }

        #region Member Fields

        private readonly NQueue<SelectionChangedPacket> _queue;
        private readonly SafeObservableCollection<TSelectable> _selectedItems;

        #endregion

        #region Public Properties

        public SafeObservableCollection<TSelectable> SelectedItems { get { return _selectedItems; } }

        #endregion

        #region Constructor

        public SelectionManagerBase(String selectionManagerName)
        {
            _queue = new NQueue<SelectionChangedPacket>(HandlePacket, selectionManagerName, ThreadPriority.Normal);
            // The collection is created with NeverOnUiThread set to false.
            _selectedItems = new SafeObservableCollection<TSelectable> {NeverOnUiThread = false};
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Within a packet the order is clear, then add, then remove. A packet with ClearAll and
        /// Added therefore replaces the whole selection. Event suppression on the UI thread is
        /// switched on for the batch and off after it.
        /// </summary>
        private void HandlePacket(List<SelectionChangedPacket> packets)
        {
            _selectedItems.ShutOffCollectionChangedEventsOnUiThread = true;
            foreach (var p in packets)
            {
                if (p.ClearAll)
                    _selectedItems.Clear();

                if (p.Added != null)
                    _selectedItems.AddRange(p.Added);


                if (p.Removed != null)
                    _selectedItems.RemoveRange(p.Removed);
            }

            _selectedItems.ShutOffCollectionChangedEventsOnUiThread = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns right after enqueuing. SelectedItems reflects the change only once the queue has
        /// processed the packet.
        /// </summary>
        public void SelectionChanged(List<TSelectable> added, List<TSelectable> removed, Boolean clearAll)
        {
            var packet = new SelectionChangedPacket {Added = added, Removed = removed, ClearAll = clearAll};
            _queue.Enqueue(packet);
        }

        #endregion

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposes the queue once. Repeated calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _queue.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
