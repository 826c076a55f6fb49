/*
 * Compares criteria holders, either by tag alone or by full criteria id.
 */
namespace GARSALIA.Data.Metrology
{
    public static class RepresentsSameCriteriaExtensions
    {
        public static bool RepresentsSameCriteriaType(this IHaveCriteria hasCriteriaA, IHaveCriteria hasCriteriaB)
        {
            return hasCriteriaA.Tag == hasCriteriaB.Tag;
        }

        public static bool RepresentsSameCriteriaId(this IHaveCriteriaId hasCriteriaIdA, IHaveCriteriaId hasCriteriaIdB)
        {
            // Goes through CriteriaId.Equals, so both ids must have the same runtime type and each
            // subtype's own equality applies.
            return hasCriteriaIdA.Id.Equals(hasCriteriaIdB.Id);
        }
    }
}
