using GARSALIA.Data.Metrology;

namespace UI.Interfaces;

/// <summary>
/// Nominal overrides are kept by the toy that owns the criteria.
/// </summary>
public static class TolerancedCriteriaProviderExtensions
{
    /// <summary>
    /// The owner's override dictionary, or null when the owner cannot override nominals.
    /// </summary>
    public static Dictionary<CriteriaId, double> ParentsNominalOverrides(this ITolerancedCriteriaProvider provider) =>
        (provider.Toy as IOverrideCriteriaNominals)?.CriteriaNominalOverrides;

    public static bool ParentHasNominalOverrides(this ITolerancedCriteriaProvider provider) =>
        provider.ParentsNominalOverrides() != null;

    /// <summary>True when the owner holds a nominal override for this criteria, given out.</summary>
    public static bool HasNominalOverride(this ITolerancedCriteriaProvider provider, out double nominalOverride)
    {
        nominalOverride = 0;
        return provider.ParentsNominalOverrides()?.TryGetValue(provider.Id, out nominalOverride) == true;
    }
}
