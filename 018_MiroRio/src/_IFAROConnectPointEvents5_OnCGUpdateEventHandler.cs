using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnCGUpdate event of _IFAROConnectPointEvents5.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROConnectPointEvents5_OnCGUpdateEventHandler([In] [MarshalAs(UnmanagedType.Struct)] object varStatus, [In] [MarshalAs(UnmanagedType.Struct)] object varCGs, [In] [MarshalAs(UnmanagedType.Struct)] object varCols);
}
