/*
 * Extension methods turning a list of tolerance providers into their tolerances, in the same
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels;

public static class UiToleranceExtensions
{
    public static List<ISetHighTolerance> GetTolerances(this List<ISetToleranceProvider> toleranceProviders)
    {
        return toleranceProviders.Select(t => t.GetTolerance()).ToList();
    }
    
    public static List<ISetHighTolerance> GetTolerances(this List<ISetToleranceDeviationProvider> toleranceProviders)
    {
        // Each result is cast to ISetHighTolerance, and any result that is not one makes the cast
        // throw.
        return toleranceProviders.Select(t => t.GetTolerance()).Cast<ISetHighTolerance>().ToList();
    }
}
