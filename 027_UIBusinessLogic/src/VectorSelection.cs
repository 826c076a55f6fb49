/*
 * Index-based selection of vectors within a vector group toy; it adds only a typed accessor for
 * the toy passed in.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic;

public class VectorSelection : IndexBasedComponentSelection, IVectorSelection
{
    public VectorSelection(VectorGroupToy toy, List<int> indices, List<Ray> selectionRays) : base(toy, indices, selectionRays)
    {
    }

    public VectorGroupToy VectorToy => Toy as VectorGroupToy;
}
