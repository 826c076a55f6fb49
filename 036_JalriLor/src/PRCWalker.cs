/*
 * Walks an Exchange model depth first, from the model file through product occurrences, part
 * definitions and rep items down to topology edges. Walk stores the model and both contexts in
 * fields, resets the per-walk state and starts WalkEntity at the model file. WalkEntity filters an
 * entity, pushes it on the ID path, calls Visit, recurses into the children GetChildren reads,
 * then calls Leave and pops the path. One bool pointer shared by every call stops the whole walk,
 * and any failed read sets walkFailed, which Walk turns into its result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// The walk itself: model file, product occurrences, part definitions, rep items and their
/// topology down to edges, calling the Visit and Leave hooks on the way.
/// </summary>
internal partial class PRCWalker
{
    /// <summary>
    /// Stack of encoded IDs from the model file to the entity being handled. WalkEntity pushes
    /// before Visit and pops after Leave, so inside any hook it holds exactly the ancestor chain
    /// plus the current entity.
    /// </summary>
    private readonly List<int> entityPathIDs = new List<int>();
    /// <summary>
    /// Set only by GetChildren when an Exchange read returns anything but success, and read once,
    /// at the end of Walk.
    /// </summary>
    private bool walkFailed;

    /// <summary>
    /// IDs of the entities from the model file down to the current one. The low four bits of each
    /// hold the entity's PRCEntityType, the rest its Exchange entity ID.
    /// </summary>
    public List<int> GetEntityPathIDs() { return new List<int>(entityPathIDs); }

    /// <summary>
    /// Returns false when Exchange could not read an entity of the model; a walk stopped through
    /// keepWalking still returns true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Walk(void* pModelFile, PRCWalkContextM ctxM, PRCWalkContext* ctx, [MarshalAs(UnmanagedType.U1)] bool includeHidden, string indent)
    {
        // Visit and Leave read these fields instead of taking the contexts as arguments, so they
        // must be set before the first WalkEntity call.
        this.pModelFile = pModelFile;
        this.ctxM = ctxM;
        pCtx = ctx;
        // Reset so one walker can run several walks; a leftover path entry or failure flag would
        // otherwise leak into the next result.
        numEntitiesVisited = 0;
        walkFailed = false;
        entityPathIDs.Clear();
        bool keepWalking = true;
        // VisitBegin may clear keepWalking to skip the model entirely; VisitEnd below still runs
        // either way.
        VisitBegin(ctxM, ctx, indent, &keepWalking);
        if (keepWalking)
            WalkEntity((IntPtr)pModelFile, PRCEntityType.ModelFile, includeHidden, indent, &keepWalking);
        VisitEnd(ctxM, ctx, indent, &keepWalking);
        if (walkFailed && Logger != null)
            Logger.Error("PRCWalker: Exchange could not read the model");
        // keepWalking plays no part here: a walk cut short by a hook still returns true unless a
        // read failed before it stopped.
        return !walkFailed;
    }

    private unsafe void WalkEntity(IntPtr entity, PRCEntityType type, bool includeHidden, string indent, bool* keepWalking)
    {
        // Three cases end here before anything is recorded: a null pointer, such as a product
        // occurrence without part definition; a type whose value exceeds depthLimit, unless
        // depthLimit is Invalid; and a hidden entity when includeHidden is false. Through
        // short-circuiting, Exchange is asked about hiddenness only in that last case, and a
        // skipped entity takes its whole subtree with it.
        if (entity == IntPtr.Zero || (depthLimit != PRCEntityType.Invalid && type > depthLimit) || (!includeHidden && A3DApi.A3DEntityIsHidden(entity)))
            return;
        // Example: ID 5 of type value 2 becomes (5 << 4) | 2 = 82. The shift is done on int, so
        // only the low 28 bits of the ID survive, and an ID with bit 27 set makes the entry
        // negative.
        entityPathIDs.Add(((int)Module1.GetEntityID((void*)entity) << 4) | (int)type);
        // Counts only entities that passed the filters above.
        numEntitiesVisited++;
        bool visitMyChildren = true;
        // Visit already sees this entity on the path. It may clear visitMyChildren to skip just
        // this subtree, or keepWalking to stop everything.
        Visit(type, (void*)entity, indent, keepWalking, &visitMyChildren);
        if (*keepWalking && visitMyChildren)
        {
            foreach (var child in GetChildren(entity, type))
            {
                // Children are walked in the order GetChildren added them, each level adding
                // indentString to the indent.
                WalkEntity(child.Item1, child.Item2, includeHidden, indent + indentString, keepWalking);
                // Ends the sibling loop at once; the Leave call below still runs for this entity
                // and, as the recursion unwinds, for every ancestor.
                if (!*keepWalking)
                    break;
            }
        }
        Leave(type, (void*)entity, indent, keepWalking);
        // Pops the entry pushed above, so the path stays balanced even when the walk was stopped.
        entityPathIDs.RemoveAt(entityPathIDs.Count - 1);
    }

    /// <summary>
    /// The child entities of one entity with their types; a failed read marks the walk failed.
    /// </summary>
    private List<Tuple<IntPtr, PRCEntityType>> GetChildren(IntPtr entity, PRCEntityType type)
    {
        var children = new List<Tuple<IntPtr, PRCEntityType>>();
        // Skips a null array, so an output that stayed null adds nothing.
        void Add(IntPtr[] items, PRCEntityType childType)
        {
            if (items != null)
                foreach (var item in items)
                    children.Add(Tuple.Create(item, childType));
        }
        IntPtr[] list = null, annotations = null, views = null;
        IntPtr single = IntPtr.Zero;
        // Starts at success, so Annotation, View and TopoEdge, which have no read here, get no
        // children and never mark the walk failed.
        A3DStatus status = A3DStatus.A3D_SUCCESS;
        switch (type)
        {
            case PRCEntityType.ModelFile: status = A3DApi.A3DAsmModelFileGet(entity, out list); Add(list, PRCEntityType.ProductOccurrence); break;
            case PRCEntityType.ProductOccurrence:
                status = A3DApi.A3DAsmProductOccurrenceGet(entity, out single, out list);
                // single is added even when it is zero; WalkEntity drops a null child, so a
                // product occurrence without part definition still walks its sub-occurrences.
                Add(new[] { single }, PRCEntityType.PartDefinition);
                Add(list, PRCEntityType.ProductOccurrence);
                break;
            case PRCEntityType.PartDefinition:
                status = A3DApi.A3DAsmPartDefinitionGet(entity, out list, out annotations, out views);
                // The Add order fixes the visiting order under a part definition: annotations,
                // then views, then rep items.
                Add(annotations, PRCEntityType.Annotation);
                Add(views, PRCEntityType.View);
                Add(list, PRCEntityType.RepItem);
                break;
            case PRCEntityType.RepItem: status = A3DApi.A3DRiBrepModelGet(entity, out single); Add(new[] { single }, PRCEntityType.TopoBody); break;
            case PRCEntityType.TopoBody: status = A3DApi.A3DTopoBrepDataGet(entity, out list); Add(list, PRCEntityType.TopoConnex); break;
            case PRCEntityType.TopoConnex: status = A3DApi.A3DTopoConnexGet(entity, out list); Add(list, PRCEntityType.TopoShell); break;
            case PRCEntityType.TopoShell: status = A3DApi.A3DTopoShellGet(entity, out list); Add(list, PRCEntityType.TopoFace); break;
            case PRCEntityType.TopoFace: status = A3DApi.A3DTopoFaceGet(entity, out list); Add(list, PRCEntityType.TopoLoop); break;
            case PRCEntityType.TopoLoop: status = A3DApi.A3DTopoLoopGet(entity, out list); Add(list, PRCEntityType.TopoCoEdge); break;
            case PRCEntityType.TopoCoEdge: status = A3DApi.A3DTopoCoEdgeGet(entity, out single); Add(new[] { single }, PRCEntityType.TopoEdge); break;
        }
        // A failed read flags the whole walk but does not stop it; whatever children were gathered
        // are still returned and walked.
        if (status != A3DStatus.A3D_SUCCESS)
            walkFailed = true;
        return children;
    }

    private unsafe void Visit(PRCEntityType type, void* e, string indent, bool* keepWalking, bool* visitMyChildren)
    {
        // Each hook receives the contexts Walk stored; a type outside these cases calls no hook at
        // all.
        var ctxM = this.ctxM;
        var ctx = pCtx;
        switch (type)
        {
            case PRCEntityType.ModelFile: VisitModelFile(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.ProductOccurrence: VisitProductOccurrence(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.PartDefinition: VisitPartDefinition(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.Annotation: VisitAnnotation(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.View: VisitView(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.RepItem: VisitRepItem(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoBody: VisitTopoBody(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoConnex: VisitTopoConnex(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoShell: VisitTopoShell(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoFace: VisitTopoFace(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoLoop: VisitTopoLoop(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoCoEdge: VisitTopoCoEdge(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
            case PRCEntityType.TopoEdge: VisitTopoEdge(e, ctxM, ctx, indent, keepWalking, visitMyChildren); break;
        }
    }

    /// <summary>
    /// Mirrors Visit without a visitMyChildren flag, since the children are already done when Leave
    /// runs.
    /// </summary>
    private unsafe void Leave(PRCEntityType type, void* e, string indent, bool* keepWalking)
    {
        var ctxM = this.ctxM;
        var ctx = pCtx;
        switch (type)
        {
            case PRCEntityType.ModelFile: LeaveModelFile(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.ProductOccurrence: LeaveProductOccurrence(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.PartDefinition: LeavePartDefinition(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.Annotation: LeaveAnnotation(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.View: LeaveView(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.RepItem: LeaveRepItem(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoBody: LeaveTopoBody(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoConnex: LeaveTopoConnex(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoShell: LeaveTopoShell(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoFace: LeaveTopoFace(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoLoop: LeaveTopoLoop(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoCoEdge: LeaveTopoCoEdge(e, ctxM, ctx, indent, keepWalking); break;
            case PRCEntityType.TopoEdge: LeaveTopoEdge(e, ctxM, ctx, indent, keepWalking); break;
        }
    }
}
