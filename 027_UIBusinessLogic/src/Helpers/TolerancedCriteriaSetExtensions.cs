using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Helpers;

/// <summary>
/// Finds, in a toleranced criteria set, the criterion that stands for a given output toy.
/// </summary>
public static class TolerancedCriteriaSetExtensions
{
    /// <summary>The toleranced criterion whose criteria represent <paramref name="toy"/>, or null.</summary>
    public static ITolerancedCriteriaDouble GetTolerancedCriteriaThatRepresentsToy(this IEnumerable<ITolerancedCriteriaDouble> set, Toy toy) =>
        set?.FirstOrDefault(t => t.Criteria is CriteriaDoubleThatRepresentsToy c && c.Toy == toy);

    /// <summary>The criteria that represent <paramref name="toy"/>, or null.</summary>
    public static ICriteriaDouble GetCriteriaThatRepresentsToy(this IEnumerable<ITolerancedCriteriaDouble> set, Toy toy) =>
        set.GetTolerancedCriteriaThatRepresentsToy(toy)?.Criteria;
}
