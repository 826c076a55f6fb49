namespace GARSALIA.Data.Framework
{
    /// <summary>A cubby that a deletion could not take, with the reason it gave.</summary>
    public class DeletionResultPair
    {
        public Cubby Cubby { get; }
        public DeleteQueryResultType Result { get; }

        public DeletionResultPair(Cubby cubby, bool isParentDeletePending)
        {
            Cubby = cubby;
            Result = cubby.CanBeDeleted(isParentDeletePending);
        }
    }
}
