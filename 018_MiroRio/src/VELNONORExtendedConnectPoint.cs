using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Coclass interface: <c>new VELNONORExtendedConnectPoint()</c> creates VELNONORExtendedConnectPointClass and hands back its default interface
    /// IFAROExtendedConnectPoint together with its events.
    /// </summary>
    [ComImport]
    [Guid("536EA0F4-38E9-4C45-9503-18325AD2DFC5")]
    [CoClass(typeof(VELNONORExtendedConnectPointClass))]
    public interface VELNONORExtendedConnectPoint : IFAROExtendedConnectPoint, _IFAROExtendedConnectPointEvents_Event
    {
    }
}
