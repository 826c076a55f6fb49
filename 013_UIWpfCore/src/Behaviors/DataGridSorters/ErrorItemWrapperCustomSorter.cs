/*
 * Compares two error item wrappers for the grid column named by SortMemberPath. The name column
 * uses the numbered-name helper. The four delta columns compare the absolute values of best-fit
 * deltas, and only when both items are best-fit wrappers. Every other case falls back to the
 * absolute building value, and ApplySort then sets the direction.
 */
using System;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables.Components;
using GARSALIA.Core;

namespace UI.WpfCore.Behaviors.DataGridSorters
{
    public class ErrorItemWrapperCustomSorter : CustomerSorterBase
    {
        public override int Compare(object x, object y)
        {
            var result = 0;
            // If either object is not an ErrorItemWrapper, the result stays 0, and ApplySort keeps
            // it at 0, so such pairs compare equal.
            if (x is ErrorItemWrapper && y is ErrorItemWrapper)
            {
                var leftSide = x as ErrorItemWrapper;
                var rightSide = y as ErrorItemWrapper;

                // The name path is tested first, so it applies to plain and best-fit wrappers
                // alike.
                if (SortMemberPath == "ItemName.BindableText")
                {
                    result = StringHelper.NumberedNameCompare(leftSide.ItemName.BindableText, rightSide.ItemName.BindableText);
                }
                else if (x is ErrorItemVecBestFitWrapper && y is ErrorItemVecBestFitWrapper)
                {
                    var leftBest = x as ErrorItemVecBestFitWrapper;
                    var rightBest = y as ErrorItemVecBestFitWrapper;

                    if (SortMemberPath == "DeltaBindable.DeltaX.Delta")
                    {
                        // Magnitudes are compared, so -5 and 5 rank equal and -7 sorts after 3
                        // when ascending; a missing delta counts as 0 through GetValueOrDefault.
                        result = Math.Abs(leftBest.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()).CompareTo(
                                 Math.Abs(rightBest.DeltaBindable.DeltaX.DeltaDataSource.GetValueOrDefault()));
                    }
                    else if (SortMemberPath == "DeltaBindable.DeltaY.Delta")
                    {
                        result = Math.Abs(leftBest.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()).CompareTo(
                                 Math.Abs(rightBest.DeltaBindable.DeltaY.DeltaDataSource.GetValueOrDefault()));
                    }
                    else if (SortMemberPath == "DeltaBindable.DeltaZ.Delta")
                    {
                        result = Math.Abs(leftBest.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()).CompareTo(
                                 Math.Abs(rightBest.DeltaBindable.DeltaZ.DeltaDataSource.GetValueOrDefault()));
                    }
                    else if (SortMemberPath == "DeltaBindable.DeltaMag.Delta")
                    {
                        result = Math.Abs(leftBest.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()).CompareTo(
                                 Math.Abs(rightBest.DeltaBindable.DeltaMag.DeltaDataSource.GetValueOrDefault()));
                    }
                }
                else
                {
                    // Reached for any non-name path when the pair is not two best-fit wrappers,
                    // including a mixed pair.
                    result = Math.Abs(leftSide.Value.BuildingValue).CompareTo(Math.Abs(rightSide.Value.BuildingValue));
                }
            }

            return ApplySort(result);
        }
    }
}
