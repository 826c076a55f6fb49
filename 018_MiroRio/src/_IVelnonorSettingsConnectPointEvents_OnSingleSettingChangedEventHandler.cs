using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnSingleSettingChanged event of _IVelnonorSettingsConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IVelnonorSettingsConnectPointEvents_OnSingleSettingChangedEventHandler([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string Setting, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string Parameter);
}
