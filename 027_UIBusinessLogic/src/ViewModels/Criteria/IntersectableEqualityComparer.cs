using System.Collections.Generic;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria;

/// <summary>
/// Treats two criteria rows as the same when they are for the same kind of criterion (same tag), so the rows of
/// several selected items can be intersected into rows that edit the criterion in all of them.
/// </summary>
public sealed class IntersectableEqualityComparer : IEqualityComparer<ICriteriaDetail>
{
    public static IntersectableEqualityComparer Instance { get; } = new IntersectableEqualityComparer();

    private IntersectableEqualityComparer()
    {
    }

    public bool Equals(ICriteriaDetail x, ICriteriaDetail y) =>
        ReferenceEquals(x, y) || x != null && y != null && x.Tag == y.Tag;

    public int GetHashCode(ICriteriaDetail obj) => obj.Tag.GetHashCode();
}
