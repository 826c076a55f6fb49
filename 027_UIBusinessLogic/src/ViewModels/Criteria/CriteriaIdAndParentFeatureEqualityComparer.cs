using System;
using System.Collections.Generic;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria;

/// <summary>
/// Treats two criteria rows as the same when they show the same criterion id of the same feature.
/// Rows not built by a single factory only equal themselves.
/// </summary>
public sealed class CriteriaIdAndParentFeatureEqualityComparer : IEqualityComparer<ICriteriaDetail>
{
    public static CriteriaIdAndParentFeatureEqualityComparer Instance { get; } = new CriteriaIdAndParentFeatureEqualityComparer();

    private CriteriaIdAndParentFeatureEqualityComparer()
    {
    }

    public bool Equals(ICriteriaDetail x, ICriteriaDetail y) =>
        ReferenceEquals(x, y) ||
        x?.CriteriaDisplayFactory is ICriteriaDisplaySingleFactory fx &&
        y?.CriteriaDisplayFactory is ICriteriaDisplaySingleFactory fy &&
        fx.Id.Equals(fy.Id) && Equals(fx.TolerancedCriteriaProvider?.Toy, fy.TolerancedCriteriaProvider?.Toy);

    public int GetHashCode(ICriteriaDetail obj) => obj.CriteriaDisplayFactory is ICriteriaDisplaySingleFactory f
        ? HashCode.Combine(f.Id, f.TolerancedCriteriaProvider?.Toy)
        : obj.GetHashCode();
}
