using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnImageUpdate event of _IFAROConnectPointEvents5.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROConnectPointEvents5_OnImageUpdateEventHandler([In] [MarshalAs(UnmanagedType.Struct)] object ImageData, [In] int nRows, [In] int nColumns);
}
