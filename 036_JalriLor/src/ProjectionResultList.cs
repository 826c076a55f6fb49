using System.Runtime.InteropServices;

/// <summary>
/// Native sorted list of point projection results, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct ProjectionResultList
{
    private long data;
}
