/*
 * Compares two RpsAlignmentInput rows for the grid column named by SortMemberPath. The name column
 * uses a numbered-name string comparison, and each delta column compares absolute values. Pairs
 * that are not both RpsAlignmentInput, or an unlisted path, compare as equal.
 */
using UI.BusinessLogic.Bindables;
using GARSALIA.Core;

namespace UI.WpfCore.Behaviors.DataGridSorters;

public class RpsAlignmentInputCustomSorter : CustomerSorterBase
{
    public override int Compare(object x, object y)
    {
        var result = 0;
        if (x is RpsAlignmentInput input1 && y is RpsAlignmentInput input2)
        {
            // Path strings must match the column's SortMemberPath exactly; a column bound to any
            // other path sorts all rows as equal.
            if (SortMemberPath == "WeightCubbyVm.ToyViewModel.Name.BindableText")
            {
                result = StringHelper.NumberedNameCompare(input1.WeightCubbyVm.ToyViewModel.Name.BindableText,
                    input2.WeightCubbyVm.ToyViewModel.Name.BindableText);
            } else if (SortMemberPath == "DeltaBindable.DeltaX.Delta")
            {
                // Ranks by magnitude and ignores sign, so -0.5 ranks above 0.2. A missing value
                // counts as 0.
                result = Math.Abs(input1.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()).CompareTo(
                         Math.Abs(input2.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()));
            } else if (SortMemberPath == "DeltaBindable.DeltaY.Delta")
            {
                // Same magnitude rule as DeltaX, here on the Y component.
                result = Math.Abs(input1.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()).CompareTo(
                         Math.Abs(input2.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()));
            } else if (SortMemberPath == "DeltaBindable.DeltaZ.Delta")
            {
                // Same magnitude rule as DeltaX, here on the Z component.
                result = Math.Abs(input1.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()).CompareTo(
                         Math.Abs(input2.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()));
            } else if (SortMemberPath == "DeltaBindable.DeltaMag.Delta")
            {
                // The magnitude column is also ranked by absolute value, with a missing value
                // counted as 0.
                result = Math.Abs(input1.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()).CompareTo(
                         Math.Abs(input2.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()));
            }
        }

        // Every branch passes through ApplySort, including the zero left for unmatched types or
        // paths.
        return ApplySort(result);
    }
}
