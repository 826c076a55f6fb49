/*
 * Keeps the set of selected drawing items in an observable collection and reacts to each change to
 * it. Added items are marked selected and removed items unmarked; when the active prompt is in a
 * SelectionStep, the changes it accepts are forwarded to the prompting manager. Each change fires
 * SelectionChanged through the EventManager, except during SetSelection, which sets a flag and
 * fires once at the end. Disposing releases the event manager and the collection subscription.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Settings;

namespace UI.Reporting.Wpf.Helpers
{
    public class DrawingSelectionManager : RefreshableVmBase
    {
        private SafeObservableCollection<DrawingItemBaseToyViewModel> _selectedItems;
        /// <summary>
        /// True only while SetSelection is running, so the per-item collection changes do not each
        /// fire SelectionChanged.
        /// </summary>
        private bool _supressEvents;
        private IFacade _facade;
        private readonly EventManager<DrawingSelectionEvents> _eventManager;
        private readonly IDisposable _seletionChangedToken;

        public DrawingSelectionManager(IFacade facade)
        : base()
        {
            _facade = facade;
            _selectedItems = new SafeObservableCollection<DrawingItemBaseToyViewModel>{ NeverOnUiThread = false };
            // Every Add, Remove or Clear on this collection runs SelectionChanged below; the token
            // is disposed in OnDispose.
            _seletionChangedToken = _selectedItems.ObserveCollectionChanged().Subscribe(SelectionChanged);
            _eventManager = new EventManager<DrawingSelectionEvents>(DrawingSelectionEvents.Disposed);
        }

        public EventManager<DrawingSelectionEvents> EventManager => _eventManager;

        public SafeObservableCollection<DrawingItemBaseToyViewModel> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                _selectedItems = value;
            }
        }
        /// <summary>
        /// Replaces the selection with the given items.
        /// </summary>
        public void SetSelection(List<DrawingItemBaseToyViewModel> items) => SetSelection(items, _selectedItems.ToList());

        /// <summary>
        /// Items in itemsToRemove but not in itemsToAdd are removed first, then each item to add is
        /// added if missing. With a selection of {A, B}, SetSelection([B, C]) removes A, keeps B
        /// and adds C, and listeners get one SelectionChanged event. A null itemsToAdd counts as
        /// empty, so every item in itemsToRemove is removed.
        /// </summary>
        public void SetSelection(List<DrawingItemBaseToyViewModel> itemsToAdd, List<DrawingItemBaseToyViewModel> itemsToRemove)
        {
            _supressEvents = true;
            if (itemsToRemove != null)
            {
                foreach (var item in itemsToRemove.Except(itemsToAdd ?? new List<DrawingItemBaseToyViewModel>()))
                {
                    _selectedItems.Remove(item);
                }
            }
            if (itemsToAdd != null)
            {
                foreach (var item in itemsToAdd)
                {
                    _selectedItems.AddIfNew(item);
                }
            }
            _supressEvents = false;
            _eventManager.Fire(DrawingSelectionEvents.SelectionChanged);
        }

        /// <summary>
        /// Unmarks every item, then tells the prompt about all prompt-selectable items as
        /// deselected in one call, before the collection is cleared.
        /// </summary>
        public void ClearSelection()
        {
            foreach (var item in SelectedItems)
            {
                item.IsSelected = false;
            }
            var step = _facade.PromptingManager.ActivePrompt?.CurrentStep as SelectionStep;
            if (step != null)
            {
                var oldSelection = new List<object>(SelectedItems.Where(step.IsObjectSelectable));
                if (oldSelection.Count > 0)
                {
                    _facade.PromptingManager.SelectionChanged(new List<object>(), oldSelection, SelectionSource.UIViewElement, SelectionManager.MakeFromKeyboardState());
                }
            }
            SelectedItems.Clear();
        }

        public void AddToSelection(DrawingItemBaseToyViewModel toAdd)
        {
            // Adding an item already in the selection changes nothing and raises no event.
            SelectedItems.AddIfNew(toAdd);
        }

        public void RemoveFromSelection(DrawingItemBaseToyViewModel toRemove)
        {
            if (SelectedItems.Contains(toRemove))
            {
                SelectedItems.Remove(toRemove);
            }
        }

        /// <summary>
        /// Runs on each collection change: marks new items selected, forwards accepted additions
        /// and removals to the prompt, unmarks removed items and fires SelectionChanged unless
        /// SetSelection is batching.
        /// </summary>
        private void SelectionChanged(EventPattern<NotifyCollectionChangedEventArgs> args)
        {
            var changedArgs = args.EventArgs;
            // NewItems is null for removals, which makes this an empty list.
            var newItems = changedArgs.NewItems?.OfType<DrawingItemBaseToyViewModel>().ToList() ?? new List<DrawingItemBaseToyViewModel>();
            foreach (var item in newItems)
            {
                item.IsSelected = true;
            }
            // Both additions and removals are forwarded to the prompt.
            var step = _facade.PromptingManager.ActivePrompt?.CurrentStep as SelectionStep;
            if (step != null)
            {
                var newSelection = new List<object>(newItems.Where(step.IsObjectSelectable));
                List<object> oldSelection = null;
                if (changedArgs.OldItems != null)
                {
                    oldSelection = new List<object>(changedArgs.OldItems.OfType<DrawingItemBaseToyViewModel>().Where(step.IsObjectSelectable));
                }
                // The prompt is called only when at least one selectable item was added or
                // removed; oldSelection stays null when nothing was removed.
                if (newSelection.Count > 0 || (oldSelection != null && oldSelection.Count > 0))
                {
                    _facade.PromptingManager.SelectionChanged(newSelection, oldSelection, SelectionSource.UIViewElement, SelectionManager.MakeFromKeyboardState());
                }
            }
            if (changedArgs.OldItems != null)
            {
                foreach (var item in changedArgs.OldItems)
                {
                    if (item is DrawingItemBaseToyViewModel item2VM)
                    {
                        item2VM.IsSelected = false;
                    }
                }
            }
            // While suppressed, SetSelection fires the single event itself once its loops finish.
            if (!_supressEvents)
            {
                _eventManager.Fire(DrawingSelectionEvents.SelectionChanged);
            }
        }

        protected override void OnDispose()
        {
            // Both fields are null-checked, although the constructor sets them.
            _eventManager?.Dispose();
            _seletionChangedToken?.Dispose();
            base.OnDispose();
        }
    }
}
