/*
 * Makes the input bucket selection held by a PromptInputsWrapper data context the single source of
 * a RadTreeListView's selection. Any change to that selection collection is copied whole into the
 * tree. Selection changes the user makes in the tree are cancelled and replayed onto the
 * collection through the dispatcher, which then copies them back. The _syncing flag marks these
 * copies so they are not cancelled, and the collection is held only by a weak reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Microsoft.Xaml.Behaviors;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables;

namespace UI.Navigation.Wpf.Behaviors
{
    public class SelectedItemsInputBucketWrapperBindingBehavior : Behavior<RadTreeListView>
    {
        private WeakReference<INotifyCollectionChanged>? _selectedItems;
        /// <summary>
        /// Null before a wrapper is found, or once the collection has been collected.
        /// </summary>
        private INotifyCollectionChanged? Selected => _selectedItems != null && _selectedItems.TryGetTarget(out var obj) ? obj : null;
        private bool _syncing;

        protected override void OnAttached()
        {
            base.OnAttached();
            
            // The data context is checked once at attach; the DataContextChanged handler is added
            // only while there is no data context yet.
            AssociatedObjectOnDataContextChanged(AssociatedObject, default);
            if (AssociatedObject.DataContext == null)
            {
                AssociatedObject.DataContextChanged += AssociatedObjectOnDataContextChanged;
            }
        }

        private void AssociatedObjectOnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            UnsubscribeFromEvents();
            if (AssociatedObject.DataContext is PromptInputsWrapper inputsWrapper)
            {
                // Once the first wrapper is found, later data context changes are no longer
                // followed.
                AssociatedObject.DataContextChanged -= AssociatedObjectOnDataContextChanged;
                _selectedItems = new WeakReference<INotifyCollectionChanged>(inputsWrapper.PropertyPanelInputCubbyManager.SelectedItems);
                // The copy is made before SubscribeToEvents, so the tree's selection changes from
                // it are not cancelled by OnTreeChanging. A collection that is not an IList copies
                // nothing.
                Transfer(Selected as IList, AssociatedObject?.SelectedItems);
                SubscribeToEvents();
            }
        }

        private void OnSelectedChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _syncing = true;
            // The whole collection is recopied for any change, so each Add or Remove done in
            // OnTreeChanging triggers one full copy.
            Transfer(Selected as IList, AssociatedObject?.SelectedItems);
            _syncing = false;
        }

        private void OnTreeChanging(object sender, Telerik.Windows.Controls.SelectionChangingEventArgs e)
        {
            if (!_syncing)
            {
                // The tree's own change is cancelled. Its added and removed items are applied to
                // the collection later via BeginInvoke, with Contains keeping added items unique,
                // and the resulting collection change then reselects the rows.
                e.Cancel = true;
                // Cast throws if an item is not a PropertyPanelInputBucketVm.
                var addedItems = e.AddedItems?.Cast<PropertyPanelInputBucketVm>().ToList() ?? [];
                var removedItems = e.RemovedItems?.Cast<PropertyPanelInputBucketVm>().ToList() ?? [];

                var dataContext = AssociatedObject.DataContext;
                if (dataContext is PromptInputsWrapper vm)
                {
                    AssociatedObject.Dispatcher.BeginInvoke(() =>
                    {
                        foreach (var added in addedItems.OfType<PropertyPanelInputBucketVm>())
                        {
                            if (!vm.PropertyPanelInputCubbyManager.SelectedItems.Contains(added))
                            {
                                vm.PropertyPanelInputCubbyManager.SelectedItems.Add(added);
                            }
                        }

                        foreach (var removed in removedItems.OfType<PropertyPanelInputBucketVm>())
                        {
                            vm.PropertyPanelInputCubbyManager.SelectedItems.Remove(removed);
                        }
                    });
                }
            }
        }

        private void SubscribeToEvents()
        {
            var treeListView = AssociatedObject;
            if (treeListView != null)
            {
                // Detaches first so that repeated calls do not attach the handlers twice.
                UnsubscribeFromEvents();
                treeListView.SelectionChanging += OnTreeChanging;
                if (Selected != null)
                {
                    Selected.CollectionChanged += OnSelectedChanged;
                }
            }
        }
        private void UnsubscribeFromEvents()
        {
            var treeListView = AssociatedObject;
            if (treeListView != null)
            {
                treeListView.SelectionChanging -= OnTreeChanging;
                if (Selected != null)
                {
                    Selected.CollectionChanged -= OnSelectedChanged;
                }
            }
        }

        /// <summary>
        /// Clears the target and adds the source items in order. Null on either side leaves the
        /// target untouched.
        /// </summary>
        public static void Transfer(IList? source, IList? target)
        {
            if (source == null || target == null)
            {
                return;
            }

            target.Clear();
            foreach (var item in source)
            {
                target.Add(item);
            }
        }
    }
}
