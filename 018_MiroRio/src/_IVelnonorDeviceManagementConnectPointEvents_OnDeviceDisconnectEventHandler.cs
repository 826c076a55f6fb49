using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnDeviceDisconnect event of _IVelnonorDeviceManagementConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVelnonorDeviceManagementConnectPointEvents_OnDeviceDisconnectEventHandler([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string sSerialNumber, [InAttribute()] int lHandle, [InAttribute()] int lConnectionType);
}
