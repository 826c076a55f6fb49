using System.Runtime.InteropServices;

/// <summary>
/// Native list of brep scale factors, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct ScaleFactorList
{
    private long data;
}
