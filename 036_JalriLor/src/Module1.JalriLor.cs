using System.Runtime.InteropServices;

/// <summary>
/// Native functions of the Exchange interop library that the managed walkers and Operations call:
/// entity attributes, the walker's native containers and the combined transform.
/// </summary>
internal unsafe partial class Module1
{
    private const string JalriLorNative = "JalriLor";

    [DllImport(JalriLorNative)]
    internal static extern uint GetEntityID(void* entity);

    [DllImport(JalriLorNative)]
    internal static extern void SetEntityID(void* entity, uint id);

    [DllImport(JalriLorNative, CharSet = CharSet.Unicode)]
    internal static extern string GetEntityName(void* entity);

    [DllImport(JalriLorNative, CharSet = CharSet.Unicode)]
    internal static extern void SetEntityName(void* entity, string name);

    [DllImport(JalriLorNative)]
    internal static extern int GetEntityType(void* entity);

    /// <summary>Writes the product of the transforms on the stack into matrix.</summary>
    [DllImport(JalriLorNative)]
    internal static extern void GetCombinedTransform(A3DMatrix4x4* matrix, std.TransformStack* stack);

    [DllImport(JalriLorNative)]
    internal static extern void DestroyCountByType(std.CountByType* counts, uint flags);

    [DllImport(JalriLorNative)]
    internal static extern void DestroyEntityList(std.EntityList* list);

    [DllImport(JalriLorNative)]
    internal static extern void DestroyEntityIdStack(std.EntityIdStack* stack);

    [DllImport(JalriLorNative)]
    internal static extern void DestroyParentList(std.ParentNode* node, std.ParentLink* link);

    [DllImport(JalriLorNative)]
    internal static extern void DestroyTransformStack(std.TransformStack* stack);
}
