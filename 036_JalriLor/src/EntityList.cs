using System.Runtime.InteropServices;

/// <summary>
/// Native list of entity pointers; the first field points at the pointer array, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct EntityList
{
    private long data;
}
