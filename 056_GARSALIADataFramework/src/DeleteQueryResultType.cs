namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Only Allowed permits deletion; every other value names why it is blocked.
    /// </summary>
    public enum DeleteQueryResultType
    {
        Allowed = 0,
        BlockedNonDeletable = 1,
        BlockComputableOutput = 2,
        BlockedMasterInput = 3,
        BlockedComputedFeatureInput = 4,
        BlockedAnnotationContentRegion = 5,
        BlockedToyLocked = 6,
        BlockedMisc=100
    }

}
