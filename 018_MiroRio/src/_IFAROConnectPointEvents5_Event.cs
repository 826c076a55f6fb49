using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Managed event view of the source interface _IFAROConnectPointEvents5; subscriptions go through
    /// _IFAROConnectPointEvents5_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IFAROConnectPointEvents5), typeof(_IFAROConnectPointEvents5_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IFAROConnectPointEvents5_Event
    {
    }
}
