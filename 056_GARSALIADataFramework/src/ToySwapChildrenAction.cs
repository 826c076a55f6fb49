namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Zero is the default, so an unset value means doing nothing.
    /// </summary>
    public enum ToySwapChildrenAction
    {
        DoNothing = 0,
        ReplaceNewWithOld = 1,
        DetachFromOld = 2
    }
}
