using System.Runtime.InteropServices;

/// <summary>
/// Native map from rep items to their model files, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct ParentList
{
    private long data;
}
