/*
 * Turns a toy's criteria into evaluated toleranced criteria. GetTolerancedCriteriaSetInFrame
 * gathers the criteria in the requested frame, applies nominal overrides when the toy provides
 * them, wraps the criteria with tolerances and appends the toy's custom toleranced criteria. It
 * then computes deltas, evaluates tolerances and hands the toy to each tolerance as its nominal
 * value provider, in that order. GetOrCreateDefaultTolerance fills gaps in the toy's tolerance
 * dictionary on demand.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    public static class ITolerancedCriteriaSetExtensionMethods
    {
        /// <summary>Returns a criteria set in a given frame of reference
        /// for all check features in the specified list.
        /// </summary>
        public static List<ITolerancedCriteriaDouble> GetTolerancedCriteriaSetInFrame(
            this IToyWithTolerancedCriteriaSet itcs,
            NTransform frameOfRef,
            IDefaultTolerances defaultTolerances)
        {
            List<ITolerancedCriteriaDouble> tolerancedCriteriaSet = new List<ITolerancedCriteriaDouble>();

            var criteriaList = itcs.GetCriteriaSetInFrame(frameOfRef);

            if (itcs is IOverrideCriteriaNominals nominalOverrides)
            {
                criteriaList.ApplyNominalOverrides(nominalOverrides.CriteriaNominalOverrides);
            }

            if (criteriaList != null)
            {
                tolerancedCriteriaSet.AddRange(criteriaList.CreateTolerancedCriteria(itcs.CriteriaTolerances, defaultTolerances));
            }

            if (itcs is IHaveCustomTolerancedCriteriaSet haveCustomCriteria)
            {
                // Custom entries carry their own tolerances and skip tolerance creation, but they
                // still pass through the delta, evaluation and provider steps below.
                tolerancedCriteriaSet.AddRange(haveCustomCriteria.CustomTolerancedCriteriaSet);
            }

            // Deltas must exist before evaluation, since EvaluateTolerance reads Criteria.Delta
            // and yields no result when it is null.
            tolerancedCriteriaSet.ForEach(ComputeDeltaIfApplicable);

            tolerancedCriteriaSet.ForEach(c => c.EvaluateTolerance());

            tolerancedCriteriaSet.ForEach(c => SetNominalValueProviderIfApplicable(c, itcs));

            return tolerancedCriteriaSet;
        }

        public static void ComputeDeltaIfApplicable(this ITolerancedCriteriaDouble tolCrit)
        {
            var criteriaDouble = tolCrit.Criteria;
            // GD&T criteria keep whatever Delta they already have.
            if (criteriaDouble is CriteriaGDT)
            {
                return;
            }

            // Actual 10.5 with Nominal 10.0 gives Delta 0.5; if either value is null, Delta
            // becomes null.
            criteriaDouble.Delta = criteriaDouble.Actual is { } && criteriaDouble.Nominal is {} ? criteriaDouble.Actual.Value - criteriaDouble.Nominal.Value : default(double?);
        }

        /// <summary>
        /// Retrieves an <see cref="ISetHighTolerance"/> from provided <param name="criteriaProvider"> and creates one if it is missing.
        /// </summary>
        public static ISetHighTolerance GetOrCreateDefaultTolerance(
            this IToyWithTolerancedCriteriaSet criteriaProvider,
            Criteria tag,
            IDefaultTolerances defaultTolerances)
        {
            GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> criteriaTolerances = criteriaProvider.CriteriaTolerances;

            var id = new CriteriaId(tag);
            if (criteriaTolerances.TryGetValue(id, out ISetHighTolerance tol))
            {
                return tol;
            }

            tol = id.CreateDefaultTolerance(defaultTolerances);
            // The created default is stored back, so the next call for the same tag returns this
            // same instance.
            criteriaProvider.CriteriaTolerances[id] = tol;
            return tol;
        }

        internal static void SetNominalValueProviderIfApplicable(ITolerancedCriteriaDouble tolerancedCriteriaDouble, INominalValueProvider nominalValueProvider)
        {
            // Only tolerances that implement IToleranceSettings take a provider; others are left
            // untouched.
            if (tolerancedCriteriaDouble.GetTolerance() is IToleranceSettings toleranceSettings)
            {
                toleranceSettings.GeneralToleranceSettings.NominalValueProvider = nominalValueProvider;
            }
        }
    }
}
