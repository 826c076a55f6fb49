namespace GARSALIA.Data.Framework
{
    /// <summary>A cubby taken out of its parent, with where it was and the toy it held.</summary>
    public class DeletedCubbyInfo : DeletedThingInfo
    {
        public readonly Cubby removedCubby;
        public readonly Thing parent;

        /// <summary>Index in the parent when the deletion was planned.</summary>
        public readonly int parentChildIndex;

        /// <summary>Index in the parent when the cubby was actually removed; undo inserts it back there.</summary>
        public int parentChildIndexAtTimeOfActualDeletion = -1;

        public readonly DeletedCubbyToyGetter removedCubbiesToyGetter;

        public DeletedCubbyInfo(Cubby cubby)
        {
            removedCubby = cubby;
            parent = cubby.Parent;
            parentChildIndex = parent?.Children.IndexOf(cubby) ?? -1;
            removedCubbiesToyGetter = new DeletedCubbyToyGetter(cubby.Data);
        }

        public override void PrepForUndo()
        {
            removedCubbiesToyGetter.toyPopulatedInCubby = false;
        }

        public override string ToString() => $"{removedCubby} (index {parentChildIndex})";
    }
}
