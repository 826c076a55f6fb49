/*
 * Extension helpers that build default tolerances for criteria and look tolerances up by bare
 * Criteria values. Each path wraps the Criteria in a new CriteriaId, picks the tolerance kind from
 * the behavior registered for its tag, and asks IDefaultTolerances for a copy of that kind.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Data.Metrology
{
    public static class CriteriaToleranceExtensions
    {
        public static GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CreateTolerances(
            this List<Criteria> types,
            IDefaultTolerances defaultTolerances)
        {
            var tolerances = new GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>();
            // A criteria listed twice maps to one key, and the later default replaces the earlier
            // one.
            foreach (Criteria type in types)
            {
                var id = new CriteriaId(type);
                tolerances[id] = CreateDefaultTolerance(id, defaultTolerances);
            }

            return tolerances;
        }

        public static ISetHighTolerance CreateDefaultTolerance(
            this CriteriaId id,
            IDefaultTolerances defaultTolerances)
        {
            ToleranceType toleranceType = CriteriaBehavior.GetBehavior(id.Tag).ToleranceType;
            return defaultTolerances.GetToleranceCopy(toleranceType);
        }

        public static ISetHighTolerance CreateDefaultTolerance(
            this Criteria id,
            IDefaultTolerances defaultTolerances)
        {
            return CreateDefaultTolerance(new CriteriaId(id), defaultTolerances);
        }

        public static bool TryGetValue(
            this IDictionary<CriteriaId, ISetHighTolerance> tolerances,
            Criteria tag,
            out ISetHighTolerance tolerance)
        {
            return tolerances.TryGetValue(new CriteriaId(tag), out tolerance);
        }

        /// <summary>
        /// Returns null when the tag has no entry, instead of throwing as an indexer would.
        /// </summary>
        public static ISetHighTolerance Find(
            this IDictionary<CriteriaId, ISetHighTolerance> tolerances,
            Criteria tag)
        {
            if (tolerances.TryGetValue(tag, out ISetHighTolerance tolerance))
                return tolerance;

            return default;
        }
    }
}
