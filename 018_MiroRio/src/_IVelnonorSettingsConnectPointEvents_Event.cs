using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Managed event view of the source interface _IVelnonorSettingsConnectPointEvents; subscriptions go through
    /// _IVelnonorSettingsConnectPointEvents_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IVelnonorSettingsConnectPointEvents), typeof(_IVelnonorSettingsConnectPointEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IVelnonorSettingsConnectPointEvents_Event
    {
    }
}
