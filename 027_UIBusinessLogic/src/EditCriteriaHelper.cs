/*
 * Decides whether a selection of criteria can be edited together. An empty selection fails and a
 * single criterion always passes. A selection containing any GDT factory passes only when every
 * factory is GDT and all match the first under the toy-type comparer. Any other selection needs
 * factories that create the same display types and tolerances that can all be intersected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel;
using UI.Interfaces;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;

namespace UI.BusinessLogic;

public static class EditCriteriaHelper
{
    public static bool CanEdit(List<ICriteriaDetail> selected)
    {
        if (!selected.Any())
        {
            return false;
        }

        var selectedFactories = selected.GetCriteriaFactories().ToList();

        // One criterion needs no compatibility check, whatever kind of factory it has.
        if (selected.Count == 1)
        {
            return true;
        }

        // One GDT factory makes this branch decisive. A mix of GDT and non-GDT factories returns
        // false, and an all-GDT selection passes only if each later factory equals the first under
        // the comparer.
        if (selectedFactories.Any(c => c is IGdtCriteriaDisplaySingleFactory))
        {
            var gdtFactories = selectedFactories.OfType<IGdtCriteriaDisplaySingleFactory>().ToList();
            if (gdtFactories.Count == selectedFactories.Count)
            {
                var first = gdtFactories[0];
                return gdtFactories.Skip(1).All(f => GdtCriteriaDisplayFactory.GdtCriteriaCheckToyTypeComparer.Equals(first, f));
            }

            return false;
        }

        if (!ItemsAllSameDisplayType(selectedFactories))
        {
            return false;
        }

        // for remaining criteria types only editing tolerance is supported and
        // this requires all the tolerances to intersect
        return EditToleranceViewModelBuilder.CanIntersectTolerance(
            selected.GetToleranceFactories()
                .Select(f => f.ToleranceProvider)
                .Select(s => s.GetTolerance()).ToList());
    }

    /// <summary>
    /// Needs at least one factory, because it indexes [0]. The first factory is also compared with
    /// itself, which is harmless.
    /// </summary>
    private static bool ItemsAllSameDisplayType(List<ICriteriaDisplaySingleFactory> selectedFactories)
    {
        var firstSelected = selectedFactories[0];
        return selectedFactories.All(item => item.CreatesSameDisplayTypes(firstSelected));
    }

    /// <summary>
    /// Two factories make the same displays when they and their double display factories are of
    /// the same types.
    /// </summary>
    private static bool CreatesSameDisplayTypes(this ICriteriaDisplaySingleFactory factory, ICriteriaDisplaySingleFactory other) =>
        factory.GetType() == other.GetType() && factory.DoubleDisplayFactory?.GetType() == other.DoubleDisplayFactory?.GetType();
}
