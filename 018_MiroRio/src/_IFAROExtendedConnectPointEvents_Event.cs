using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Managed event view of the source interface _IFAROExtendedConnectPointEvents; subscriptions go through
    /// _IFAROExtendedConnectPointEvents_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IFAROExtendedConnectPointEvents), typeof(_IFAROExtendedConnectPointEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IFAROExtendedConnectPointEvents_Event
    {
    }
}
