/*
 * Keeps a bound INotifyCollectionChanged collection and the RadTreeListView's SelectedItems in
 * step. When the bound collection changes, its contents are copied into the tree's selection
 * through the Synchronize extension. When the tree's selection changes for any other reason, the
 * added and removed items are passed asynchronously to the data context, if it implements
 * ISelectionChanged. The _syncing flag stops the behavior's own copies from being reported back.
 * Handlers are attached again each time the bound collection is replaced, and removed on
 * detaching.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using UI.Interfaces.Data;
using UI.BusinessLogic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Input;

namespace UI.WpfCore.Behaviors
{
    /// <summary>
    /// Keeps a bound collection of selected items in sync with the selection of a RadTreeListView,
    /// and reports selection changes made in the tree to the data context.
    /// </summary>
    public class SelectedItemsBindingBehavior : Behavior<RadTreeListView>
    {
        /// <summary>
        /// Defaults to null; SelectedItemsChanged runs for every new value assigned through the
        /// binding.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(
                "SelectedItems",
                typeof(INotifyCollectionChanged),
                typeof(SelectedItemsBindingBehavior),
                new PropertyMetadata(null, SelectedItemsChanged));

        public INotifyCollectionChanged SelectedItems
        {
            get
            {
                return ((INotifyCollectionChanged)base.GetValue(SelectedItemsProperty));
            }
            set
            {
                base.SetValue(SelectedItemsProperty, value);
            }
        }

        private static void SelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var beh = d as SelectedItemsBindingBehavior;
            // Any other dependency object is ignored.
            if (beh == null) return;
            if (e.OldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= beh.OnSelectedChanged;
            // Removing the handler before LoadEvents adds it again keeps a single
            // SelectionChanging subscription across replacements; removing a handler that was
            // never added is a no-op.
            beh.AssociatedObject.SelectionChanging -= beh.OnTreeChanging;
            // Runs each time the bound collection is replaced, after the previous handlers are
            // removed.
            beh.LoadEvents();
        }

        private void LoadEvents()
        {
            this.AssociatedObject.SelectionChanging += OnTreeChanging;
            // A null collection gets no subscription, and Transfer below returns early for it.
            if (this.SelectedItems != null)
                this.SelectedItems.CollectionChanged += OnSelectedChanged;
            // The initial copy makes the tree match the collection as soon as it is bound.
            SelectedItemsBindingBehavior.Transfer(SelectedItems as IList, this.AssociatedObject?.SelectedItems);
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.SelectionChanging -= OnTreeChanging;
            if (this.SelectedItems != null)
                this.SelectedItems.CollectionChanged -= OnSelectedChanged;
            base.OnDetaching();
        }

        /// <summary>
        /// True only while OnSelectedChanged copies the collection into the tree.
        /// </summary>
        private bool _syncing = false;

        private void OnSelectedChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any SelectionChanging raised synchronously during the copy sees the flag and is not
            // forwarded to the data context.
            _syncing = true;
            SelectedItemsBindingBehavior.Transfer(SelectedItems as IList, this.AssociatedObject?.SelectedItems);
            _syncing = false;
        }

        private void OnTreeChanging(object sender, SelectionChangingEventArgs e)
        {
            if (!_syncing)
            {
                // Null added or removed sets become empty lists; every item must cast to
                // ICubbyViewModel.
                var addedItems = e.AddedItems?.Cast<ICubbyViewModel>().ToList() ?? new List<ICubbyViewModel>();
                var removedItems = e.RemovedItems?.Cast<ICubbyViewModel>().ToList() ?? new List<ICubbyViewModel>();
                var owner = this.AssociatedObject.DataContext;

                if (owner is ISelectionChanged selectionChanged)
                {
                    // BeginInvoke defers the call until the selection event has finished, using
                    // the lists captured here. The last argument is false only when Control alone
                    // is held; Ctrl+Shift gives true.
                    this.AssociatedObject.Dispatcher.BeginInvoke(
                        new System.Action(() => selectionChanged.SelectionChanged(addedItems, removedItems, UI.Interfaces.Prompting.SelectionSource.Mouse,
                            Keyboard.Modifiers != ModifierKeys.Control)));
                }
            }
        }

        public static void Transfer(IList target, IList source)
        {
            // If either list is null, nothing is copied.
            if (target == null || source == null) return;
            source.Synchronize(target);
        }
    }
}
