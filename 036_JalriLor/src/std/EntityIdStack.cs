using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native stack of entity IDs, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct EntityIdStack
    {
        private long data;
    }
}
