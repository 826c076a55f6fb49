using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnDeviceConnect event of _IVelnonorDeviceManagementConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVelnonorDeviceManagementConnectPointEvents_OnDeviceConnectEventHandler([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string sSerialNumber, [InAttribute()] int lHandle, [InAttribute()] int lConnectionType);
}
