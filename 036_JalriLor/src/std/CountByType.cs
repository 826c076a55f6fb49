using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native count of entities per PRC entity type, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct CountByType
    {
        private long data;
    }
}
