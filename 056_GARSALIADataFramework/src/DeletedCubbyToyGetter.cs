namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Gives the toy a deleted cubby must hold again on undo: the toy it held, or the toy now held by
    /// another cubby when the toy was swapped meanwhile.
    /// </summary>
    public class DeletedCubbyToyGetter
    {
        private readonly Toy _toy;

        /// <summary>When set, the toy is taken from this cubby at undo time.</summary>
        public Cubby sourceCubby;

        /// <summary>True once undo has put the toy back into the cubby.</summary>
        public bool toyPopulatedInCubby;

        public DeletedCubbyToyGetter(Toy toy)
        {
            _toy = toy;
        }

        public bool getToyFromAnotherCubby => sourceCubby != null;

        public Toy GetToyForDeletedCubby() => getToyFromAnotherCubby ? sourceCubby.Data : _toy;
    }
}
