using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Managed event view of the source interface _IFAROConnectPointEvents3; subscriptions go through
    /// _IFAROConnectPointEvents3_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IFAROConnectPointEvents3), typeof(_IFAROConnectPointEvents3_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IFAROConnectPointEvents3_Event
    {
    }
}
