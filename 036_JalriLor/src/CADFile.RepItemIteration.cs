/*
 * Declares walk contexts and opaque structs. GetRepItems_PRCWalkContextM carries a hidden-objects
 * flag and a list of path strings, and GetItems_PRCWalkContextM carries a list of CADTreeNode. The
 * two structs reserve 112 and 56 bytes behind one long each.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GARSALIA.CAD;

internal class GetRepItems_PRCWalkContextM : PRCWalkContextM
{
    public bool includeHiddenObjects;
    public List<string> repItemPaths;
}

[StructLayout(LayoutKind.Sequential, Size = 112)]
unsafe struct GetRepItems_PRCWalkContext
{
    private long m_pbHidden_posContext_RePathOnEntry_RePathOnExit;
};

[StructLayout(LayoutKind.Sequential, Size = 56)]
unsafe struct GetCountByEntityType_PRCWalkContext
{
    private long m_AppDataHandle_arnCounts_posContext_arpEntries__UndoRecord;
};

internal class GetItems_PRCWalkContextM : PRCWalkContextM
{
    public List<CADTreeNode> cadItems;
}
