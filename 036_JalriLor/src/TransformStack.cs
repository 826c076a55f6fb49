using System.Runtime.InteropServices;

/// <summary>
/// Native stack of transforms, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct TransformStack
{
    private long data;
}
