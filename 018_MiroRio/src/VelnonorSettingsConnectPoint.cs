using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Coclass interface: <c>new VelnonorSettingsConnectPoint()</c> creates VelnonorSettingsConnectPointClass and hands back its default interface
    /// IVelnonorSettingsConnectPoint together with its events.
    /// </summary>
    [ComImport]
    [Guid("CE3989F0-3084-41C0-BB0F-8E598CD63BC6")]
    [CoClass(typeof(VelnonorSettingsConnectPointClass))]
    public interface VelnonorSettingsConnectPoint : IVelnonorSettingsConnectPoint, _IVelnonorSettingsConnectPointEvents_Event
    {
    }
}
