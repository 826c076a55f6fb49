namespace GARSALIA.Core
{
    /// <summary>
    /// <see cref="BlurSerializer.UserInfo"/> marking an in-memory serialization made to duplicate toys, with the duplication options.
    /// </summary>
    public class GarsaliaDuplicationUserInfo
    {
        /// <summary>Lock the duplicated toys.</summary>
        public bool LockDuplicates { get; set; }

        /// <summary>Copy measured data too; when false the copies start unmeasured.</summary>
        public bool DuplicateMeasurements { get; set; } = true;

        /// <summary>Turn construction behaviors of the copies into fixed results.</summary>
        public bool BakeConstructionBehaviors { get; set; }

        /// <summary>Freeze duplicated alignments.</summary>
        public bool FreezeDuplicatedAlignments { get; set; }
    }
}
