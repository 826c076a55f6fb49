/*
 * Shared base for column sorters: a subclass's Compare produces an ascending result and passes it
 * through ApplySort, which turns it into the chosen order.
 */
using System.Collections;
using System.ComponentModel;
using Telerik.Windows.Controls;

namespace UI.WpfCore.Behaviors
{
    public abstract class CustomerSorterBase : ICustomSorter, IComparer
    {
        public abstract int Compare(object x, object y);

        public ListSortDirection SortDirection { get; set; }
        public SortingState? SortState { get; set; }
        public string SortMemberPath { get; set; }

        protected int ApplySort(int result)
        {
            // SortState, set by the grid behavior, takes precedence; SortDirection is consulted
            // only when SortState is null, and any non-ascending direction flips the sign.
            if (SortState != null)
            {
                switch (SortState)
                {
                    case SortingState.None:
                        // None reports every pair as equal, so this comparer imposes no order.
                        result = 0;
                        break;
                    case SortingState.Ascending:
                        break;
                    case SortingState.Descending:
                        result *= -1;
                        break;
                }
            }
            else
            {
                if (SortDirection != ListSortDirection.Ascending)
                    result *= -1;
            }

            return result;
        }
    }
}
