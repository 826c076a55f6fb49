using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native list of parent links, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ParentList
    {
        private long data;
    }
}
