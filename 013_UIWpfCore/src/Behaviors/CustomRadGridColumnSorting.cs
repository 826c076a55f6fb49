/*
 * Attached properties that replace a RadGridView's built-in column sorting with an ICustomSorter
 * placed on the grid's ListCollectionView. Turning AllowCustomSort on subscribes
 * HandleCustomSorting to the grid's Sorting event. Each header click then advances the column's
 * sorting state, copies that state and the column's SortMemberPath into the sorter, and installs
 * the sorter as the view's CustomSort. The sorter is read from CustomSorter at every click, so it
 * may be set before or after AllowCustomSort.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace UI.WpfCore.Behaviors
{
    public class CustomRadGridColumnSorting
    {
        public static readonly DependencyProperty CustomSorterProperty =
            DependencyProperty.RegisterAttached("CustomSorter", typeof(ICustomSorter), typeof(CustomRadGridColumnSorting));

        public static readonly DependencyProperty AllowCustomSortProperty =
            DependencyProperty.RegisterAttached("AllowCustomSort", typeof(bool), typeof(CustomRadGridColumnSorting),
                new UIPropertyMetadata(false, OnAllowCustomSortChanged));

        public static bool GetAllowCustomSort(RadGridView grid)
        {
            return (bool)grid.GetValue(AllowCustomSortProperty);
        }

        public static ICustomSorter GetCustomSorter(RadGridView grid)
        {
            return (ICustomSorter)grid.GetValue(CustomSorterProperty);
        }

        public static void SetAllowCustomSort(RadGridView grid, bool value)
        {
            grid.SetValue(AllowCustomSortProperty, value);
        }

        public static void SetCustomSorter(RadGridView grid, ICustomSorter value)
        {
            grid.SetValue(CustomSorterProperty, value);
        }

        private static void HandleCustomSorting(object sender, GridViewSortingEventArgs e)
        {
            var grid = sender as RadGridView;
            if (grid == null || !GetAllowCustomSort(grid))
                return;
            // Any other ItemsSource throws here, before the sorter is looked up, so the grid must
            // be bound to a ListCollectionView while custom sorting is on.
            if (!(grid.ItemsSource is ListCollectionView collectionView))
                throw new Exception("The DataGrid's ItemsSource property must be of type, ListCollectionView");

            ICustomSorter customSorter = GetCustomSorter(grid);
            if (customSorter == null)
                return;
            // Marking the event handled suppresses the grid's own sort, leaving the sorter as the
            // only ordering.
            e.Handled = true;
            // Advances the state by one in its integer order and wraps anything past 2 back to 0,
            // so three clicks bring a column back to where it started.
            var sortState = (int)e.Column.SortingState;
            sortState++;
            if (sortState > 2) sortState = 0;

            customSorter.SortState = e.Column.SortingState = (SortingState)sortState;
            customSorter.SortMemberPath = e.Column.SortMemberPath;
            // Assigning CustomSort makes the view re-sort with the sorter, which reads the
            // SortState and SortMemberPath set just above.
            collectionView.CustomSort = customSorter;
        }

        private static void OnAllowCustomSortChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d is not RadGridView grid)
                return;

            bool oldValue = (bool)e.OldValue;
            bool newValue = (bool)e.NewValue;

            // Only a false-to-true change subscribes; every other change unsubscribes.
            if (!oldValue && newValue)
                grid.Sorting += HandleCustomSorting;
            else
                grid.Sorting -= HandleCustomSorting;
        }
    }
}
