/*
 * Compares two point-group measurement result wrappers for the column named by SortMemberPath,
 * either by numbered name or by the absolute value of one of four deltas, and lets ApplySort set
 * the direction.
 */
using System;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables.Components;
using GARSALIA.Core;

namespace UI.WpfCore.Behaviors.DataGridSorters
{
    public class PointGroupMeasurementResultCustomSorter : CustomerSorterBase
    {
        public override int Compare(object x, object y)
        {
            var result = 0;
            // Pairs that are not both of this wrapper type compare equal.
            if (x is PointGroupMeasurementResultItemWrapper && y is PointGroupMeasurementResultItemWrapper)
            {
                var leftSide = x as PointGroupMeasurementResultItemWrapper;
                var rightSide = y as PointGroupMeasurementResultItemWrapper;
                // A path that matches none of the branches leaves result at 0, so that column gets
                // no ordering.
                if (SortMemberPath == "Item.Name")
                {
                    result = StringHelper.NumberedNameCompare(leftSide.Item.Name, rightSide.Item.Name);
                }
                else if (SortMemberPath == "DeltaBindable.DeltaX.Delta")
                {
                    // Absolute values are compared: a delta of -0.4 sorts after 0.2 when
                    // ascending, and an absent delta is treated as 0.
                    result = Math.Abs(leftSide.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()).CompareTo(
                             Math.Abs(rightSide.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()));
                }
                else if (SortMemberPath == "DeltaBindable.DeltaY.Delta")
                {
                    result = Math.Abs(leftSide.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()).CompareTo(
                             Math.Abs(rightSide.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()));
                }
                else if (SortMemberPath == "DeltaBindable.DeltaZ.Delta")
                {
                    result = Math.Abs(leftSide.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()).CompareTo(
                             Math.Abs(rightSide.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()));
                }
                else if (SortMemberPath == "DeltaBindable.DeltaMag.Delta")
                {
                    result = Math.Abs(leftSide.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()).CompareTo(
                             Math.Abs(rightSide.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()));
                }
            }

            // ApplySort maps 0 to 0 in every state, so unmatched pairs stay equal in either
            // direction.
            return ApplySort(result);
        }
    }

}
