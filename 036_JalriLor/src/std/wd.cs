using System.Runtime.InteropServices;

namespace std
{
    /// <summary>
    /// Native array of doubles, held only through pointers; Size is the native layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    public struct wd
    {
        private long data;
    }
}
