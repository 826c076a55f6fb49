using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native list of entity pointers, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct EntityList
    {
        private long data;
    }
}
