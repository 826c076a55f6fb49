/*
 * Classifies toleranced criteria as in tolerance, out of tolerance, lacking a value or lacking a
 * tolerance, and folds a list of such states into one. GD&T criteria take their state from their
 * results' status; other criteria compare their delta against an active tolerance.
 */
#region

using GARSALIA.Core;
using GARSALIA.GDT;
using System;

#endregion

namespace GARSALIA.Data.Metrology;

public static class TolerancedCriteriaDoubleExtensions
{
    public static CriteriaDeviationState GetCriteriaDeviationState(
        this ITolerancedCriteriaDouble tolerancedCriteriaDouble)
    {
        var criteriaDouble = tolerancedCriteriaDouble.Criteria;
        if (criteriaDouble is CriteriaGDT criteriaGDT)
        {
            return GetGdtCriteriaDeviationState(criteriaGDT);
        }

        // A missing delta is reported before the tolerance is looked at.
        if (criteriaDouble.Delta is not { } dev)
        {
            return CriteriaDeviationState.NoValue;
        }

        var tol = tolerancedCriteriaDouble.GetTolerance();

        if (tol == null || !tol.IsActive())
        {
            return CriteriaDeviationState.NoTolerance;
        }

        return tol.EvaluateTolerance(dev).Result == GARSALIA.Core.TolResult.Ok
            ? CriteriaDeviationState.InTolerance
            : CriteriaDeviationState.OutOfTolerance;
    }

    /// <summary>
    /// Any status beyond the three handled ones throws ArgumentOutOfRangeException.
    /// </summary>
    private static CriteriaDeviationState GetGdtCriteriaDeviationState(CriteriaGDT criteriaGDT)
    {
        return criteriaGDT.Results.GetStatus() switch
        {
            GDTResults_old.Status.None => CriteriaDeviationState.NoTolerance,
            GDTResults_old.Status.OutOfTolerance => CriteriaDeviationState.OutOfTolerance,
            GDTResults_old.Status.InTolerance => CriteriaDeviationState.InTolerance,
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// The worst state wins in the order out of tolerance, no value, no tolerance; for example in
    /// tolerance plus no tolerance gives no tolerance, and an empty list gives in tolerance.
    /// </summary>
    public static CriteriaDeviationState GetCriteriaDeviationState(this List<CriteriaDeviationState> deviationStates)
    {
        if (deviationStates.Any(s => s == CriteriaDeviationState.OutOfTolerance))
            return CriteriaDeviationState.OutOfTolerance;
        if (deviationStates.Any(s => s == CriteriaDeviationState.NoValue))
            return CriteriaDeviationState.NoValue;
        if (deviationStates.Any(s => s == CriteriaDeviationState.NoTolerance))
            return CriteriaDeviationState.NoTolerance;
        return CriteriaDeviationState.InTolerance;
    }
}
