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

    /// <summary>
    /// Lower and upper specification limits of the row: the nominal plus the low and high
    /// tolerance; a limit that is not set is NaN.
    /// </summary>
    public static (double lsl, double usl) GetSetLimits(this ICriteriaDetail detail)
    {
        var nominal = detail.Nominal?.RawDisplayValue.HasValue == true ? detail.Nominal.BuildingValue : double.NaN;
        var tolerance = (detail.ToleranceDisplayFactory as IToleranceDisplaySingleFactory)?.ToleranceProvider?.GetTolerance();
        var deviation = tolerance as GARSALIA.Core.IToleranceDeviation;
        var usl = tolerance != null && (deviation?.UseUpper ?? true) ? nominal + tolerance.Upper : double.NaN;
        var lsl = deviation is { UseLower: true } ? nominal + deviation.Lower : double.NaN;
        return (lsl, usl);
    }
}
