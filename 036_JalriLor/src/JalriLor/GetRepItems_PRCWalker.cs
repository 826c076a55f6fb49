using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Geometry;
using static JalriLor.OperationsOuter;

namespace JalriLor
{
    // the role of this class is to find all accessible rep items
    public class PRCRepItemM
    {
        public string RepItemPath;
        public PRCRepItemM(string repItemPath)
        {
            RepItemPath = repItemPath;
        }
    }
}

/// <summary>
/// Gathers accessible rep items. The walk is capped at rep-item depth so it does not go below the
/// CADView level when descending an assembly.
/// </summary>
unsafe class GetRepItems_PRCWalker : PRCWalker
{
    // when traversing children of manufacturing view file (assembly), here ensure we stop after traversing
    // right to the level of the CADView (rep item)
    public override unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking)
    {
        // so here we just want to hunt down rep items
        // when we find one we want to get geometry up to rep item level
        SetDepthLimit(PRCEntityType.RepItem);
    }

    public GetRepItems_PRCWalker()
    {
    }
}
