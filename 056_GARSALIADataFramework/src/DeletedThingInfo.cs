namespace GARSALIA.Data.Framework
{
    /// <summary>One step of a deletion recorded by a <see cref="DeletionTracker"/>, replayed backwards on undo.</summary>
    public abstract class DeletedThingInfo
    {
        /// <summary>Resets what an earlier undo of this step left behind.</summary>
        public virtual void PrepForUndo()
        {
        }
    }
}
