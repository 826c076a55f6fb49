using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Managed event view of the source interface _IVelnonorDeviceManagementConnectPointEvents; subscriptions go through
    /// _IVelnonorDeviceManagementConnectPointEvents_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IVelnonorDeviceManagementConnectPointEvents), typeof(_IVelnonorDeviceManagementConnectPointEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IVelnonorDeviceManagementConnectPointEvents_Event
    {
    }
}
