using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native node of a parent list, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ParentNode
    {
        private long data;
    }
}
