/*
 * Selection of one mesh vertex that keeps its index and the position and normal given at
 * construction. ApplyDeltaTransform moves the stored point by the full transform and turns the
 * normal by the rotation part only.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic;

public class MeshSelection : ComponentSelection, ISupportMarkers
{
    public MeshSelection(MeshToy toy, ulong index, 
        NVector3 selectedVertex, NVector3 selectedNormal, List<Ray> selectionRays)
     : base(toy, selectionRays)
    {
        SelectedPoint = selectedVertex;
        SelectedPointNormal = selectedNormal;
        SelectedVertexIndex = index;
        
    }

    public MeshToy MeshToy => Toy as MeshToy;

    public ulong SelectedVertexIndex {get; }
    
    public NVector3 SelectedPoint { get; private set; }

    public NVector3 SelectedPointNormal { get; private set; }

    public void ApplyDeltaTransform(NScalingTransform deltaTransform)
    {
        SelectedPoint = deltaTransform * SelectedPoint;
        // A normal is a direction, so only the rotation is applied and translation must not shift
        // it.
        SelectedPointNormal = deltaTransform.MultiplyRot(SelectedPointNormal);
    }
}
