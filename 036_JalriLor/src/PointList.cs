using System.Runtime.InteropServices;

/// <summary>
/// Native list of points to project, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct PointList
{
    private long data;
}
