/*
 * Attached property that, when set to true on a RadTreeListView, creates a behavior instance that
 * watches the view's Items. Whenever an Add change occurs, the instance asynchronously scrolls to
 * the first added item. The instance is not stored anywhere, so setting the property to false
 * leaves its subscription in place, and setting it to true again creates another instance.
 */
using System.Collections.Specialized;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace UI.Navigation.Wpf.Behaviors
{
    // reference:  https://www.telerik.com/forums/treelistview-scroll-into-view-async#2176037
    public class ScrollIntoViewAsyncBehavior
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof (bool), typeof (ScrollIntoViewAsyncBehavior),
                                                new PropertyMetadata(OnIsEnabledPropertyChanged));

        /// <summary>
        /// The view whose Items collection this instance watches and scrolls.
        /// </summary>
        private readonly RadTreeListView treeListView;

        public ScrollIntoViewAsyncBehavior(RadTreeListView grid)
        {
            treeListView = grid;
            treeListView.Items.CollectionChanged += Items_CollectionChanged;
        }

        private void TreeListView_SelectedCellsChanged(object sender, GridViewSelectedCellsChangedEventArgs e)
        {
            if (e.AddedCells.Count > 0)
            {
                var gridCell = e.AddedCells[0];
                if (gridCell != null)
                {
                    treeListView.ExpandItemIntoView(gridCell.Item);
                }
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add is handled, and only NewItems[0] is scrolled to, so a batch add brings just
            // its first item into view.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                treeListView.ScrollIntoViewAsync(e.NewItems[0]);
            }
        }

        public static void SetIsEnabled(DependencyObject dependencyObject, bool enabled)
        {
            dependencyObject.SetValue(IsEnabledProperty, enabled);
        }

        public static bool GetIsEnabled(DependencyObject dependencyObject)
        {
            return (bool) dependencyObject.GetValue(IsEnabledProperty);
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject dependencyObject,
                                                       DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not a RadTreeListView are ignored, and a false value creates
            // nothing.
            var radTreeListView = dependencyObject as RadTreeListView;

            if (radTreeListView != null && (bool) e.NewValue)
            {
                new ScrollIntoViewAsyncBehavior(radTreeListView);
            }
        }
    }
}
