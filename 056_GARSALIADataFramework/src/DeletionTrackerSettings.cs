namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Rules for <see cref="Building.PrepareToDelete"/>: which holders go along with a deleted cubby and
    /// which blocks may be overridden.
    /// </summary>
    public class DeletionTrackerSettings
    {
        /// <summary>Deleting any holder of a toy deletes the toy with all its holders.</summary>
        public bool deleteAllHoldersIfAnyCubbyRemoved;

        /// <summary>Deleting the first (owning) holder of a toy deletes the toy with all its holders.</summary>
        public bool deleteAllHoldersIfFirstCubbyRemoved = true;

        /// <summary>Deleting an output of a computable also removes the other places it is referenced.</summary>
        public bool deleteAllHoldersOfIComputableOutput = true;

        /// <summary>Outputs of computables are kept unless this is turned off.</summary>
        public bool blockDeletionOfIComputableOutputsInInputList = true;

        public bool forceDeletionOfLockedToys;

        public DeletionTrackerSettings()
        {
        }

        public DeletionTrackerSettings(DeletionTrackerSettings source)
        {
            Set(source);
        }

        public virtual void Set(DeletionTrackerSettings source)
        {
            deleteAllHoldersIfAnyCubbyRemoved = source.deleteAllHoldersIfAnyCubbyRemoved;
            deleteAllHoldersIfFirstCubbyRemoved = source.deleteAllHoldersIfFirstCubbyRemoved;
            deleteAllHoldersOfIComputableOutput = source.deleteAllHoldersOfIComputableOutput;
            blockDeletionOfIComputableOutputsInInputList = source.blockDeletionOfIComputableOutputsInInputList;
            forceDeletionOfLockedToys = source.forceDeletionOfLockedToys;
        }
    }
}
