using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using static JalriLor.OperationsOuter;


unsafe class GetItems_PRCWalker : PRCWalker
{
    /// <summary>
    /// The walk goes only as deep as rep items, so geometry is gathered per rep item and no lower.
    /// </summary>
    public override unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking)
    {
        // so here we just want to hunt down rep items
        // when we find one we want to get geometry up to rep item level
        SetDepthLimit(PRCEntityType.RepItem);
    }
    public GetItems_PRCWalker() : base()
    {
    }
}
