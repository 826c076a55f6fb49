/*
 * Outcomes of a deletion check such as Toy.CanBeDeleted: zero allows the delete, and every other
 * value names the reason it is blocked. The later members add no new values, because each shares
 * its number with an earlier member.
 */
namespace GARSALIA.Data.Framework
{
    public enum DeleteQueryResultType
    {
        Allowed = 0,
        BlockedNonDeletable = 1,
        BlockComputableOutput = 2,
        BlockedMasterInput = 3,
        BlockedComputedFeatureInput = 4,
        BlockedAnnotationContentRegion = 5,
        BlockedToyLocked = 6,
        BlockedMisc=100,
        /// <summary>
        /// Each alias compares equal to its target, so Ok == Allowed is true. Since several names
        /// share one number, turning a value back into text can give any of its names.
        /// </summary>
        CanDelete = Allowed,
        Deleteable = Allowed,
        Ok = Allowed,
        yes_and_it_will_be_deleted = Allowed,
        NotDeletable = BlockedNonDeletable,
        Forbidden = BlockedNonDeletable,
        no = BlockedNonDeletable,
        Locked = BlockedToyLocked,
        ForbiddenDeleteOfLockedToy = BlockedToyLocked,
        ComputableComputedOutput = BlockComputableOutput,
        ForbiddenDeleteOfIComputableOutput = BlockedMasterInput,
        ComputedFeatureInput = BlockedComputedFeatureInput,
        ForbiddenDeleteOfAnnotationInputRegion = BlockedAnnotationContentRegion
    }

}
