/*
 * Index-based selection on a cross-section cut toy that also keeps the picked point, so the curve
 * point closest to it can be found.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace UI.BusinessLogic;

public class CrossSectionCutToySplineSelection : IndexBasedComponentSelection
{
    public CrossSectionCutToySplineSelection(CrossSectionCutToy toy, NVector3 selectionPoint, List<int> indices, 
        List<Ray> selectionRays)
        : base(toy, indices, selectionRays)
    {
        SelectionPoint = selectionPoint;
    }

    public CrossSectionCutToy CutToy => Toy as CrossSectionCutToy;

    public NVector3 SelectionPoint { get; set; }

    /// <summary>
    /// Needs at least one selected index; the first index the set enumerates is passed to the curve
    /// search as its start.
    /// </summary>
    public NVector3 ClosestPointOnCurveToSelection => CutToy.FindClosestPointOnCurveFrom(SelectionPoint, SelectedIndices.First());
}
