/*
 * Orders residual contributor summaries for the grid column named by SortMemberPath, either by
 * numbered name or by the absolute building value behind the linear or angular maximum column.
 */
using System;
using Telerik.Windows.Controls;
using UI.BusinessLogic.Bindables;
using GARSALIA.Core;

namespace UI.WpfCore.Behaviors.DataGridSorters
{
    public class ResidualContributorCustomSorter : CustomerSorterBase
    {
        public override int Compare(object x, object y)
        {
            var result = 0;
            if (x is ResidualContributorSummaryBindable && y is ResidualContributorSummaryBindable)
            {
                var leftSide = x as ResidualContributorSummaryBindable;
                var rightSide = y as ResidualContributorSummaryBindable;
                if (SortMemberPath == "ContributorVm.Name.BindableText")
                {
                    result = StringHelper.NumberedNameCompare(leftSide.ContributorVm.Name.BindableText,
                        rightSide.ContributorVm.Name.BindableText);
                }
                else if (SortMemberPath == "LinearResults.Max.BindableText")
                {
                    result = Math.Abs(leftSide.LinearResults.MaxAbs.BuildingValue).CompareTo(
                        Math.Abs(rightSide.LinearResults.MaxAbs.BuildingValue));
                }
                else if (SortMemberPath == "AngleResults.Max.BindableText")
                {
                    result = Math.Abs(leftSide.AngleResults.AngularMax.BuildingValue).CompareTo(
                        Math.Abs(rightSide.AngleResults.AngularMax.BuildingValue));
                }
            }

            // Pairs of other types and unknown paths yield 0, which stays 0 after ApplySort.
            return ApplySort(result);
        }
    }
}
