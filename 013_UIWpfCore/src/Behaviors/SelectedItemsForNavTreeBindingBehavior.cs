/*
 * Keeps a RadTreeView's selection and a bound view-model selection collection in step. When the
 * collection changes, its items are copied into the tree if the first item lies under
 * SelectionScopeRootItem; otherwise the tree's selection is cleared. The Syncing flag marks these
 * programmatic updates. Selection changes the user makes in the tree are not written to the
 * collection directly. Instead they are reported asynchronously to the DataContext through
 * ISelectionChanged, together with a SelectionSource that subclasses can override.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;
using GARSALIA.Data.Framework;
using Telerik.Windows.Controls;
using UI.BusinessLogic;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.WpfCore.Behaviors
{
    public class SelectedItemsForNavTreeBindingBehavior : Behavior<RadTreeView>
    {
        /// <summary>
        /// Only items whose ancestor chain reaches this node are mirrored into the tree; any other
        /// first item clears the tree's selection.
        /// </summary>
        public static readonly DependencyProperty SelectionScopeRootItemProperty =
            DependencyProperty.Register(nameof(SelectionScopeRootItem), typeof(ICubbyViewModel),
                typeof(SelectedItemsForNavTreeBindingBehavior), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(INotifyCollectionChanged),
                typeof(SelectedItemsForNavTreeBindingBehavior),
                new PropertyMetadata(null, SelectedItemsChanged));

        /// <summary>
        /// True while OnSelectedChanged pushes the collection into the tree, so the preview events
        /// this raises are not reported back as user selections.
        /// </summary>
        protected bool Syncing;

        protected virtual SelectionSource SelectionSource => SelectionSource.ActivePane;

        public INotifyCollectionChanged SelectedItems
        {
            get => (INotifyCollectionChanged)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public ICubbyViewModel SelectionScopeRootItem
        {
            get => (ICubbyViewModel)GetValue(SelectionScopeRootItemProperty);
            set => SetValue(SelectionScopeRootItemProperty, value);
        }

        private static void SelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribes from the old collection before LoadEvents subscribes to the new one, so
            // a replaced collection no longer drives the tree.
            if (e.OldValue is INotifyCollectionChanged oldItems && d is SelectedItemsForNavTreeBindingBehavior owner)
                oldItems.CollectionChanged -= owner.OnSelectedChanged;
            if (e.NewValue != null && d is SelectedItemsForNavTreeBindingBehavior behavior)
                behavior.LoadEvents();
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single PreviewSelectionChanged
        /// subscription when SelectedItems is set more than once.
        /// </summary>
        protected virtual void LoadEvents()
        {
            AssociatedObject.PreviewSelectionChanged -= OnControlSelectionChanging;
            AssociatedObject.PreviewSelectionChanged += OnControlSelectionChanging;
            SelectedItems.CollectionChanged += OnSelectedChanged;

            // Seeds the tree from the collection at once; unlike OnSelectedChanged, this copy
            // applies no scope check.
            Transfer(SelectedItems as IList, AssociatedObject?.SelectedItems);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewSelectionChanged -= OnControlSelectionChanging;
            if (SelectedItems != null)
                SelectedItems.CollectionChanged -= OnSelectedChanged;
            base.OnDetaching();
        }

        private bool IsUnderSelectionScope(ICubbyViewModel cvm)
        {
            // A node with no parent is never in scope, and the walk starts at the parent, so an
            // item is in scope when an ancestor, not the item itself, is the scope root.
            if (cvm.TreeNodeParent == null) return false;
            return cvm.TreeNodeParent == SelectionScopeRootItem || IsUnderSelectionScope(cvm.TreeNodeParent);
        }

        private void OnSelectedChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Syncing = true;
            // Only the first item is tested for scope; if it passes, the whole collection is
            // copied.
            if (SelectedItems is IList { Count: > 0 } selectedItems
                && selectedItems[0] is ICubbyViewModel cvm
                && IsUnderSelectionScope(cvm))
                Transfer(SelectedItems as IList, AssociatedObject?.SelectedItems);
            else if (AssociatedObject?.SelectedItems.Count > 0)
                AssociatedObject?.SelectedItems.Clear();

            Syncing = false;
        }

        private void OnControlSelectionChanging(object sender, SelectionChangedEventArgs e)
        {
            if (Syncing)
            {
                // During a sync, a removal is cancelled when any removed item still has IsSelected
                // set, so the tree keeps items the view model treats as selected.
                if (e.RemovedItems.OfType<ICubbyViewModel>().Any(removed => removed.IsSelected))
                    e.Handled = true;
                return;
            }

            // Null item lists become empty lists; an item that is not an ICubbyViewModel would
            // make Cast throw.
            List<ICubbyViewModel> addedItems = e.AddedItems?.Cast<ICubbyViewModel>().ToList() ?? [];
            List<ICubbyViewModel> removedItems = e.RemovedItems?.Cast<ICubbyViewModel>().ToList() ?? [];

            // When items are added while the tree shows no selection, the collection's existing
            // items are also reported as removed.
            if (addedItems.Any() && !AssociatedObject.SelectedItems.Any()
                && SelectedItems is IList<ICubbyViewModel> existingItems)
                removedItems.AddRange(existingItems);

            // Keyboard.Modifiers is read when the queued call runs, not when the event fired, and
            // only Control alone counts, so Ctrl+Shift passes true.
            if (AssociatedObject.DataContext is ISelectionChanged dataContext)
                AssociatedObject.Dispatcher.BeginInvoke(() =>
                {
                    //!isSet means control key is held down
                    dataContext.SelectionChanged(addedItems, removedItems, SelectionSource,
                        Keyboard.Modifiers != ModifierKeys.Control);
                });
        }

        private static void Transfer(IList target, IList source)
        {
            // Either list being null, for example a collection that is not an IList, makes this a
            // no-op.
            if (target == null || source == null) return;
            source.Synchronize(target);
        }
    }
}
