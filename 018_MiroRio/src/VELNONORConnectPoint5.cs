using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Coclass interface: <c>new VELNONORConnectPoint5()</c> creates VELNONORConnectPoint5Class and hands back its default interface
    /// IFAROConnectPoint5 together with its events.
    /// </summary>
    [ComImport]
    [Guid("7ACC723C-96FA-454B-9917-5A6283FF4EC0")]
    [CoClass(typeof(VELNONORConnectPoint5Class))]
    public interface VELNONORConnectPoint5 : IFAROConnectPoint5, _IFAROConnectPointEvents5_Event
    {
    }
}
