/*
 * Copies a RadTreeListView's selection into an ObservableCollection held on the behavior, one way
 * only from the tree to the collection. The collection is supplied through the SelectedItems
 * attached property. The handler is attached to SelectionChanged when the behavior is attached and
 * removed on detach, and each change synchronises the collection with the tree's current
 * SelectedItems.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using UI.BusinessLogic;

namespace UI.Reporting.Wpf.Helpers
{
    public class RadTreeListViewOneWaySelectionBehavior : Behavior<RadTreeListView>
    {
        #region Dependency Properties

        /// <summary>
        /// Registered as an attached property owned by this behavior. The handler reads it from the
        /// behavior instance itself, not from the tree.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(ObservableCollection<object>), typeof(RadTreeListViewOneWaySelectionBehavior), new PropertyMetadata(SelectedItemsChanged));

        private static void SelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ObservableCollection<object> oc)
            {
                SetSelectedItems(d, oc);
            }

        }

        public static void SetSelectedItems(DependencyObject element, object value) => element.SetValue(SelectedItemsProperty, value);

        public static ObservableCollection<object> GetSelectedItems(DependencyObject element) =>
        (ObservableCollection<object>)element.GetValue(SelectedItemsProperty);

        #endregion
        protected override void OnAttached()
        {
            base.OnAttached();
            // Unsubscribing in OnDetaching keeps the tree from holding this behavior after it is
            // removed.
            AssociatedObject.SelectionChanged += OnTreeChanging;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= OnTreeChanging;
            base.OnDetaching();
        }

        private void OnTreeChanging(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // Reads the bound collection at each change, so a collection replaced through the
            // property is used from the next selection change on.
            var selected = GetSelectedItems(this);
            var tree = (RadTreeListView)sender;
            selected.Synchronize(tree.SelectedItems);
        }
    }
}
