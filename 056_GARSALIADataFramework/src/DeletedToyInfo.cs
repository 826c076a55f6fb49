namespace GARSALIA.Data.Framework
{
    /// <summary>A toy that loses its last holder in a deletion.</summary>
    public class DeletedToyInfo : DeletedThingInfo
    {
        public readonly Toy removedToy;

        public DeletedToyInfo(Toy toy)
        {
            removedToy = toy;
        }
    }
}
