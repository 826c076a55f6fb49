/*
 * Two toleranced criteria are equal only if they have the same runtime type, equal criteria, equal
 * tolerance results and the same active state in the shared active-criteria store. So toggling a
 * criterion's active flag alone makes it differ from its earlier copy.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class ActiveEqualityComparer : IEqualityComparer<ITolerancedCriteriaDouble>
{
    private readonly ActiveCriteria _activeCriteria;

    public ActiveEqualityComparer(ActiveCriteria activeCriteria)
    {
        _activeCriteria = activeCriteria;
    }

    public bool Equals(ITolerancedCriteriaDouble x, ITolerancedCriteriaDouble y)
    {
        if (ReferenceEquals(x, y)) return true;
        if (ReferenceEquals(x, null)) return false;
        if (ReferenceEquals(y, null)) return false;
        if (x.GetType() != y.GetType()) return false;
        return Equals(x.Criteria, y.Criteria) && Equals(x.ToleranceResult, y.ToleranceResult) && _activeCriteria.IsActive(x.Id) == _activeCriteria.IsActive(y.Id);
    }

    public int GetHashCode(ITolerancedCriteriaDouble obj)
    {
        // The active state is left out of the hash. Items that are equal already agree on criteria
        // and tolerance result, so they still hash the same.
        return HashCode.Combine(obj.Criteria, obj.ToleranceResult);
    }
}
