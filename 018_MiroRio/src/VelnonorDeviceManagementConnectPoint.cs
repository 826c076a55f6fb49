using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Coclass interface: <c>new VelnonorDeviceManagementConnectPoint()</c> creates VelnonorDeviceManagementConnectPointClass and hands back its default interface
    /// IVelnonorDeviceManagementConnectPoint together with its events.
    /// </summary>
    [ComImport]
    [Guid("089D8D99-E298-4480-A893-FF19E4054201")]
    [CoClass(typeof(VelnonorDeviceManagementConnectPointClass))]
    public interface VelnonorDeviceManagementConnectPoint : IVelnonorDeviceManagementConnectPoint, _IVelnonorDeviceManagementConnectPointEvents_Event
    {
    }
}
