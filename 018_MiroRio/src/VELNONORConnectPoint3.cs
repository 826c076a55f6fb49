using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Coclass interface: <c>new VELNONORConnectPoint3()</c> creates VELNONORConnectPoint3Class and hands back its default interface
    /// IFAROConnectPoint3 together with its events.
    /// </summary>
    [ComImport]
    [Guid("B2CE13D2-2A3B-45EC-916C-532E9ED9DC5D")]
    [CoClass(typeof(VELNONORConnectPoint3Class))]
    public interface VELNONORConnectPoint3 : IFAROConnectPoint3, _IFAROConnectPointEvents3_Event
    {
    }
}
