using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native link of a parent list, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ParentLink
    {
        private long data;
    }
}
