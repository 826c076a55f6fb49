using System.Runtime.InteropServices;

/// <summary>
/// Native exception record and context handed to an SEH filter, held only through pointers; Size is the native layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct _EXCEPTION_POINTERS
{
    private long data;
}
