/*
 * Supports a walk over native model entities. ExchangeLock takes a Monitor lock on an object for
 * the length of a using block, and RTFField reports its value as text or as a number. PRCWalker
 * owns native stacks and counters, and it has a set of empty Visit and Leave hooks that subclasses
 * override. The three-argument Walk passes its arguments on to another overload, adding false and
 * an empty string. Dispose(true) frees every native pointer and sets it to null.
 * DumpModelTree_PRCWalker adds one indented line per visited entity to its context object, and
 * DetectAndFilterOutBadData_PRCWalker only sets a depth limit when the walk begins.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GARSALIA.Logging;

/// <summary>
/// When enabled is true, the constructor takes the Monitor on pObject and Dispose releases it, so a
/// using block scopes the lock. When enabled is false, both steps are skipped.
/// </summary>
internal class ExchangeLock : IDisposable
{
    /// <summary>
    /// Kept so that Exit is called on the same object that Enter locked.
    /// </summary>
    private object m_pObject;
    /// <summary>
    /// Records whether Enter ran, so Exit runs only for a lock that was actually taken.
    /// Monitor.Exit on a lock the thread does not hold throws SynchronizationLockException.
    /// </summary>
    private bool m_enabled;

    /// <summary>
    /// The U1 marshalling passes the flag as a one-byte boolean when this is called from native
    /// code.
    /// </summary>
    public ExchangeLock(object pObject, [MarshalAs(UnmanagedType.U1)] bool enabled)
    {
        m_pObject = pObject;
        m_enabled = enabled;
        if (m_enabled)
            System.Threading.Monitor.Enter(m_pObject);
        // Keeps this instance reachable until the Monitor call has finished.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Releases the lock under the same enabled check that Dispose(true) uses.
    /// </summary>
    private void ReleaseLock()
    {
        if (m_enabled)
            System.Threading.Monitor.Exit(m_pObject);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Only the disposing path calls Exit. A call with false never touches the monitor, because
    /// Monitor ownership is per thread and only the thread that entered can exit.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            if (m_enabled)
                System.Threading.Monitor.Exit(m_pObject);
            GC.KeepAlive(this);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

/// <summary>
/// Works through IsString: the value counts only when the runtime type is RTFStringField and its
/// text is non-empty. IsDouble builds on that result.
/// </summary>
internal class RTFField
{
    /// <summary>
    /// Writes 0.0 to *val first, so the caller sees zero on every false return. It then takes the
    /// string value, removes each occurrence of a fixed two-character sequence, and parses what is
    /// left with double.TryParse using the current culture. For example, with '.' as the decimal
    /// separator, "12.5" sets *val to 12.5 and returns true, while empty text or "abc" leaves 0.0
    /// and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsDouble(double* val)
    {
        *val = 0.0;
        double retVal;
        // IsString resets tmp anyway; the initialisation is needed because a ref argument must be
        // definitely assigned.
        string tmp = null;
        // The && short-circuits, so Replace is never reached when tmp is null.
        if (IsString(ref tmp) && double.TryParse(tmp.Replace("\u00c2\u00b0", ""), out retVal))
        {
            *val = retVal;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets val to null first, so on a false return the caller's string is cleared rather than left
    /// with an old value. An empty string fails just as null does.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsString(ref string val)
    {
        val = null;
        // The as cast yields null for any other subclass instead of throwing.
        RTFStringField theStringField = this as RTFStringField;
        if (theStringField != null && theStringField.value != null &&
            theStringField.value.Length > 0)
        {
            val = theStringField.value;
            return true;
        }
        return false;
    }
}

/// <summary>
/// Has no members. DumpModelTree_PRCWalker casts it to DumpModelTree_PRCWalkContextM to reach the
/// data for one walk.
/// </summary>
internal class PRCWalkContextM { }

internal partial class PRCWalker : IDisposable
{
    public string indentString;
    public bool EnableCascadedAttributes;
    protected bool loggingEnabled;
    protected ILogIt Logger;
    protected ILogIt loggerV;
    protected ILogIt loggerViz;
    protected ILogIt loggerNameTree;
    /// <summary>
    /// Native counters that this walker releases in FreeNativeResources with DestroyCountByType and
    /// a count of 1.
    /// </summary>
    protected unsafe std.CountByType* totalByType;
    protected unsafe std.CountByType* hiddenByType;
    protected ILogIt loggerTiming;
    protected double totalCascadedAttrTime;
    protected unsafe void* pModelFile;
    protected unsafe std.EntityIdStack* entityIDStack;

    private PRCWalkContextM ctxM;
    private unsafe PRCWalkContext* pCtx;
    /// <summary>
    /// Starts as PRCEntityType.Invalid. SetDepthLimit replaces it, as
    /// DetectAndFilterOutBadData_PRCWalker does with TopoFace.
    /// </summary>
    private PRCEntityType depthLimit;
    /// <summary>
    /// Native stacks freed in FreeNativeResources. Every one starts as null, so that routine skips
    /// any that were never allocated.
    /// </summary>
    private unsafe std.EntityList* entityStack;
    private unsafe std.TransformStack* transformStack;
    private unsafe std.EntityList* attrStack;
    private unsafe std.ParentList* actualParents;
    private uint numEntitiesVisited;

    /// <summary>
    /// Allocates no native storage. Disposing a walker that never walked therefore frees nothing.
    /// </summary>
    public unsafe PRCWalker()
    {
        loggingEnabled = false;
        Logger = null;
        loggerV = null;
        loggerViz = null;
        totalByType = null;
        hiddenByType = null;
        loggerTiming = null;
        totalCascadedAttrTime = 0.0;
        pModelFile = null;
        ctxM = null;
        pCtx = null;
        depthLimit = PRCEntityType.Invalid;
        entityStack = null;
        entityIDStack = null;
        transformStack = null;
        attrStack = null;
        actualParents = null;
        numEntitiesVisited = 0;
        indentString = "|||";
        EnableCascadedAttributes = false;
    }

    /// <summary>
    /// Copies each member to a local, releases it only if it is non-null, then sets the member to
    /// null, so a repeated call does nothing. Each stack or list is freed in two steps: its
    /// contents are destroyed, then its block is deleted with an explicit byte size. That size is
    /// 24 for the four stack and list blocks and 16 for actualParents.
    /// </summary>
    private unsafe void FreeNativeResources()
    {
        std.CountByType* tmp_total = totalByType;
        if (tmp_total != null) Module1.DestroyCountByType(tmp_total, 1u);
        totalByType = null;

        std.CountByType* tmp_hidden = hiddenByType;
        if (tmp_hidden != null) Module1.DestroyCountByType(tmp_hidden, 1u);
        hiddenByType = null;

        std.EntityList* tmp_stack1 = entityStack;
        if (tmp_stack1 != null)
        {
            Module1.DestroyEntityList(tmp_stack1);
            Module1.delete(tmp_stack1, 3 * 8UL);
        }
        entityStack = null;

        std.EntityIdStack* tmp_stack2 = entityIDStack;
        if (tmp_stack2 != null)
        {
            Module1.DestroyEntityIdStack(tmp_stack2);
            Module1.delete(tmp_stack2, 3 * 8UL);
        }
        entityIDStack = null;

        std.TransformStack* tmp_stack3 = transformStack;
        if (tmp_stack3 != null)
        {
            Module1.DestroyTransformStack(tmp_stack3);
            Module1.delete(tmp_stack3, 3 * 8UL);
        }
        transformStack = null;

        std.EntityList* tmp_stack4 = attrStack;
        if (tmp_stack4 != null)
        {
            Module1.DestroyEntityList(tmp_stack4);
            Module1.delete(tmp_stack4, 3 * 8UL);
        }
        attrStack = null;

        std.ParentList* tmp_actual = actualParents;
        if (tmp_actual != null)
        {
            // The same pointer is cast and passed both as a ParentNode and as a ParentLink.
            Module1.DestroyParentList((std.ParentNode*)tmp_actual, (std.ParentLink*)tmp_actual);
            Module1.delete(tmp_actual, 2 * 8UL);
        }
        actualParents = null;
    }

    /// <summary>
    /// Writes the combined transformStack into the matrix the caller supplies and returns that same
    /// pointer. The caller owns the matrix storage.
    /// </summary>
    public unsafe A3DMatrix4x4* GetEffectiveTransform(A3DMatrix4x4* matrix) { Module1.GetCombinedTransform(matrix, transformStack); GC.KeepAlive(this); return matrix; }

    /// <summary>
    /// Returns the internal pointer itself, not a copy. After Dispose frees the list, that pointer
    /// is no longer valid.
    /// </summary>
    public unsafe std.EntityList* GetEntityStack() { return entityStack; }

    /// <summary>
    /// Splits the path on '/' and keeps only the components that int.TryParse accepts, so empty and
    /// non-numeric segments are dropped without error. For example, "12/abc//7" gives [12, 7]. Null
    /// or empty input returns an empty list, never null.
    /// </summary>
    public List<int> GetPathIDs(string entityPath)
    {
        List<int> result = new List<int>();
        if (entityPath != null && entityPath.Length > 0)
        {
            string[] components = entityPath.Split('/');
            for (int i = 0; i < components.Length; i++)
            {
                string component = components[i];
                int id = -1;
                if (int.TryParse(component, out id))
                    result.Add(id);
            }
            GC.KeepAlive(this);
            return result;
        }
        GC.KeepAlive(this);
        return result;
    }

    public void SetDepthLimit(PRCEntityType depthLimit) { this.depthLimit = depthLimit; }

    public uint GetNumEntitiesVisited() { return numEntitiesVisited; }

    /// <summary>
    /// Every hook has an empty body, so a subclass overrides only the entity kinds it handles.
    /// Visit hooks receive visitMyChildren as well as keepWalking; Leave, VisitBegin and VisitEnd
    /// receive only keepWalking.
    /// </summary>
    public virtual unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitModelFile(void* pModelFile, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveModelFile(void* pModelFile, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitProductOccurrence(void* pProductOccurrence, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveProductOccurrence(void* pProductOccurrence, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitPartDefinition(void* pPartDefinition, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeavePartDefinition(void* pPartDefinition, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitAnnotation(void* pAnnotation, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveAnnotation(void* pAnnotation, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitView(void* pView, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveView(void* pView, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitRepItem(void* pRepItem, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveRepItem(void* pRepItem, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoBody(void* pTopoBody, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoBody(void* pTopoBody, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoConnex(void* pTopoConnex, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoConnex(void* pTopoConnex, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoShell(void* pTopoShell, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoShell(void* pTopoShell, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoFace(void* pTopoFace, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoFace(void* pTopoFace, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoLoop(void* pTopoLoop, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoLoop(void* pTopoLoop, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoCoEdge(void* pTopoCoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoCoEdge(void* pTopoCoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitTopoEdge(void* pTopoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { }
    public virtual unsafe void LeaveTopoEdge(void* pTopoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    public virtual unsafe void VisitEnd(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }

    /// <summary>
    /// Calls the five-argument overload with false and "" as the last two arguments, and returns
    /// the boolean that overload reports.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool Walk(void* pModelFile, PRCWalkContextM ctxM, PRCWalkContext* ctx) { return Walk(pModelFile, ctxM, ctx, false, ""); }

    private unsafe void LogCascadedAttributes(void* pEntity, void* pAttr, string indent) { }

    /// <summary>
    /// Only the disposing path frees native memory.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
            FreeNativeResources();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

// ---------- DetectAndFilterOutBadData_PRCWalker ----------

internal class DetectAndFilterOutBadData_PRCWalker : PRCWalker
{
    /// <summary>
    /// Sets the depth limit to TopoFace at the start of every walk. This replaces any value the
    /// caller set earlier with SetDepthLimit.
    /// </summary>
    public override unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking)
    {
        SetDepthLimit(PRCEntityType.TopoFace);
    }
}

// ---------- DumpModelTree_PRCWalker ----------

internal class DumpModelTree_PRCWalker : PRCWalker
{
    /// <summary>
    /// Holds the path keys that have already been dumped. Nothing here clears it, so a second walk
    /// on the same instance also skips keys recorded during the first walk.
    /// </summary>
    private HashSet<string> topologyDuplicateCheck;

    /// <summary>
    /// Does nothing unless ctxM is a DumpModelTree_PRCWalkContextM. When
    /// IgnoreDuplicateTopologyPaths is set and the entity type is ordered after TopoBody, it builds
    /// a path key and skips the entity if that key was already recorded. Otherwise it records the
    /// key before writing the line.
    /// </summary>
    private unsafe void DumpEntityInTree(PRCWalkContextM ctxM, PRCEntityType entityType, string indent, void* pEntity)
    {
        DumpModelTree_PRCWalkContextM dumpCtx = ctxM as DumpModelTree_PRCWalkContextM;
        if (dumpCtx != null)
        {
            if (dumpCtx.IgnoreDuplicateTopologyPaths && entityType > PRCEntityType.TopoBody)
            {
                List<int> entityPathIDs = GetEntityPathIDs();
                List<int> filteredIDs = new List<int>();
                foreach (int entityID in entityPathIDs)
                {
                    // Reads the low four bits of each ID as a PRCEntityType. For example, 53 & 15
                    // is 5.
                    PRCEntityType pathEntityType = (PRCEntityType)(entityID & 15);
                    if (pathEntityType <= PRCEntityType.TopoBody || pathEntityType == entityType)
                        filteredIDs.Add(entityID);
                }
                // IDs of the other topology levels are left out of the key. Suppose a path is [a,
                // b, c], where only a is at or below TopoBody and c has the current type; the key
                // is then "a/c". So the same entity reached through different intermediate
                // entities is listed once.
                string pathKey = string.Join("/", filteredIDs);
                if (topologyDuplicateCheck.Contains(pathKey))
                {
                    GC.KeepAlive(this);
                    return;
                }
                topologyDuplicateCheck.Add(pathKey);
            }
            // Each line is the indent, the type name, and the entity ID in parentheses, for
            // example indent + "TopoFace (42)".
            dumpCtx.dumpResults.Add(indent + entityType.ToString() + " (" + Module1.GetEntityID(pEntity) + ")");
        }
        GC.KeepAlive(this);
    }

    public DumpModelTree_PRCWalker()
    {
        topologyDuplicateCheck = new HashSet<string>();
    }

    /// <summary>
    /// Begin and end add nothing to the dump. Only Visit hooks write lines, and no Leave hook is
    /// overridden.
    /// </summary>
    public override unsafe void VisitBegin(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
    /// <summary>
    /// Each Visit override passes its own PRCEntityType and never writes keepWalking or
    /// visitMyChildren.
    /// </summary>
    public override unsafe void VisitModelFile(void* pModelFile, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.ModelFile, indent, pModelFile); }
    public override unsafe void VisitProductOccurrence(void* pProductOccurrence, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.ProductOccurrence, indent, pProductOccurrence); }
    public override unsafe void VisitPartDefinition(void* pPartDefinition, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.PartDefinition, indent, pPartDefinition); }
    public override unsafe void VisitAnnotation(void* pAnnotation, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.Annotation, indent, pAnnotation); }
    public override unsafe void VisitView(void* pView, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.View, indent, pView); }
    public override unsafe void VisitRepItem(void* pRepItem, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.RepItem, indent, pRepItem); }
    public override unsafe void VisitTopoBody(void* pTopoBody, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoBody, indent, pTopoBody); }
    public override unsafe void VisitTopoConnex(void* pTopoConnex, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoConnex, indent, pTopoConnex); }
    public override unsafe void VisitTopoShell(void* pTopoShell, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoShell, indent, pTopoShell); }
    public override unsafe void VisitTopoFace(void* pTopoFace, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoFace, indent, pTopoFace); }
    public override unsafe void VisitTopoLoop(void* pTopoLoop, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoLoop, indent, pTopoLoop); }
    public override unsafe void VisitTopoCoEdge(void* pTopoCoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoCoEdge, indent, pTopoCoEdge); }
    public override unsafe void VisitTopoEdge(void* pTopoEdge, PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking, bool* visitMyChildren) { DumpEntityInTree(ctxM, PRCEntityType.TopoEdge, indent, pTopoEdge); }
    public override unsafe void VisitEnd(PRCWalkContextM ctxM, PRCWalkContext* ctx, string indent, bool* keepWalking) { }
}

// ---------- EditFaces_PRCWalker ----------

internal class EditFaces_PRCWalker : PRCWalker
{
    private Dictionary<string, bool> facesToEditLookup;
}

// ---------- EnumerateModelPaths_BrepInfo ----------

internal class EnumerateModelPaths_BrepInfo
{
    public double brepTolerance;
    public double brepScaleFactor;

    /// <summary>
    /// Sets brepTolerance to -1.0 and brepScaleFactor to 0.0.
    /// </summary>
    public EnumerateModelPaths_BrepInfo()
    {
        brepTolerance = -1.0;
        brepScaleFactor = 0.0;
    }
}
