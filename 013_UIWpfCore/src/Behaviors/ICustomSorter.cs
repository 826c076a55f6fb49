using System.Collections;
using System.ComponentModel;
using Telerik.Windows.Controls;

namespace UI.WpfCore.Behaviors;

/// <summary>
/// From https://www.progress.com/blogs/sorting-grid-against-custom-objects-in-wpf
/// </summary>
public interface ICustomSorter : IComparer
{
    ListSortDirection SortDirection { get; set; }
    /// <summary>
    /// The sorting state of the column - can be ascending, descending or no sorting to be applied. 
    /// </summary>
    SortingState? SortState { get; set; }
    /// <summary>
    /// The shown sorter matches this path as literal text, so it must equal the column's path
    /// exactly.
    /// </summary>
    string SortMemberPath { get; set; }
}
