using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

/// <summary>
/// The single factories behind criteria rows; a row of several items gives all of its factories.
/// </summary>
public static class CriteriaDetailExtensions
{
    public static List<ICriteriaDisplaySingleFactory> GetCriteriaFactories(this IEnumerable<ICriteriaDetail> details) =>
        details.SelectMany(d => d.CriteriaDisplayFactory is ICriteriaDisplayMultiFactory multi
            ? multi.Factories
            : new List<ICriteriaDisplaySingleFactory> { (ICriteriaDisplaySingleFactory)d.CriteriaDisplayFactory }).ToList();

    public static List<IToleranceDisplaySingleFactory> GetToleranceFactories(this IEnumerable<ICriteriaDetail> details) =>
        details.SelectMany(d => d.ToleranceDisplayFactory is IToleranceDisplayMultiFactory multi
            ? multi.Factories
            : new List<IToleranceDisplaySingleFactory> { (IToleranceDisplaySingleFactory)d.ToleranceDisplayFactory }).ToList();
}
