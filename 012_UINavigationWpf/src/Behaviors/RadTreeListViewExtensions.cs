/*
 * Brings a RadTreeListView item into view and expands it. An item not among the current Items is
 * found by briefly applying a filter descriptor that matches only that item and copying the
 * filtered items. The copied list is then handled one element at a time: each element is scrolled
 * to asynchronously, and the scroll's callback expands that element and recurses on the rest.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace UI.Navigation.Wpf.Behaviors
{
    public static class RadTreeListViewExtensions
    {
        public static void ExpandItemIntoView(this RadTreeListView treeListView, object item, bool selectItem = true)
        {
            if (treeListView.Items.IndexOf(item) == -1)
            {
                var filter = new FilterDescriptor<object>
                {
                    FilteringExpression = i => i == item
                };
                treeListView.FilterDescriptors.Add(filter);
                    
                // The items are copied while the filter is applied, because Items no longer
                // reflects the filter once it is removed.
                var items = new List<object>(treeListView.Items.OfType<object>());
                treeListView.FilterDescriptors.Remove(filter);
                ExpandAndScrollRecursive(treeListView, items.FirstOrDefault(), items);
            }
            else
            {
                treeListView.ScrollIntoViewAsync(item, (f) => 
                { 
                    treeListView.ExpandHierarchyItem(item);
                });
            }
        }

        public static void ExpandItemIntoView(this RadTreeListView treeListView, IEnumerable itemsToExpand)
        {
            var items = itemsToExpand.OfType<object>();
            ExpandAndScrollRecursive(treeListView, items.FirstOrDefault(), new List<object>(items));
        }

        private static void ExpandAndScrollRecursive(RadTreeListView treeListView, object item, IList<object> itemsToExpand)
        {
            // Recursion ends once every listed item has been removed, and an empty input list does
            // nothing.
            if (itemsToExpand.Count == 0)
                return;
            treeListView.ScrollIntoViewAsync(item, (f) => 
            {
                treeListView.ExpandHierarchyItem(item);
                itemsToExpand.Remove(item);
                ExpandAndScrollRecursive(treeListView, itemsToExpand.FirstOrDefault(), itemsToExpand);
            });
        }
    }
}
