/*
 * An index-based component selection whose indices refer to a vector group toy.
 */
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Data
{
    public interface IVectorSelection : IIndexBasedComponentSelection
    {
        VectorGroupToy VectorToy { get; }
    }
}
