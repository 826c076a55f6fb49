namespace GARSALIA.Data.Framework
{
    /// <summary>A toy replaced by another in all its holders as part of a deletion; undo swaps it back.</summary>
    public class SwappedToyInfo : DeletedThingInfo
    {
        public Toy originalToy;
        public Toy replacementToy;
        public ToySwapChildrenAction action = ToySwapChildrenAction.DetachFromOld;
    }
}
