/*
 * Declares COM event-sink interfaces, with matching delegate types, through which a
 * device-management source and a settings source report events to managed code. Each of the two
 * interfaces is imported by GUID and called through dispatch IDs instead of vtable order, so the
 * numbers on its methods decide which method the source reaches. The delegates repeat the
 * parameter lists of sink methods, so a handler of a delegate type can take the arguments of the
 * matching sink call unchanged. The delegates are marked not visible to COM, so only the
 * interfaces are exposed to COM.
 */
namespace MiroRio {
    
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IFAROExtendedConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnReferenceChangedEventHandler([System.Runtime.InteropServices.InAttribute()] int lReference);
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IFAROExtendedConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnServerMessageEventHandler([System.Runtime.InteropServices.InAttribute()] int lMessageId, [System.Runtime.InteropServices.InAttribute()] int lMessageResponseId, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string bstrMessage, [System.Runtime.InteropServices.InAttribute()] int lType, [System.Runtime.InteropServices.InAttribute()] int lFlags);
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IFAROExtendedConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnUnitScaleChangedEventHandler([System.Runtime.InteropServices.InAttribute()] ref double dUnitScale);
    /// <summary>
    /// ComImport with this GUID makes the runtime treat the interface as an existing COM interface
    /// with that identity, so the GUID must equal the one the event source uses or no calls arrive.
    /// TypeLibType 4096 marks it dispatchable, and InterfaceType 2 makes it dispatch-only, so calls
    /// come through IDispatch using the DispIds below rather than method order.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("0D7F4786-9299-42DD-B696-581E3357B2B8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(4096)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(2)]
    public interface _IVelnonorDeviceManagementConnectPointEvents {
        
        /// <summary>
        /// InternalCall leaves the method without a managed body, so an implementing sink class
        /// supplies the handling. DispId 1 is the number the source invokes for this method, and
        /// changing it routes the call elsewhere or nowhere.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnDeviceConnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSerialNumber, [System.Runtime.InteropServices.InAttribute()] int lHandle, [System.Runtime.InteropServices.InAttribute()] int lConnectionType);
        
        /// <summary>
        /// DispId 2 takes the same serial number, handle and connection type arguments as
        /// OnDeviceConnect.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnDeviceDisconnect([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sSerialNumber, [System.Runtime.InteropServices.InAttribute()] int lHandle, [System.Runtime.InteropServices.InAttribute()] int lConnectionType);
        
        /// <summary>
        /// All four flags arrive together in one call, so a sink receives the full set of dialog
        /// and tray-icon flags each time, not just the one that changed. The OnPropertiesChanged
        /// delegate below has the same four-bool parameter list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void OnPropertiesChanged([System.Runtime.InteropServices.InAttribute()] bool bShowErrorDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowInfoDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowArmStatusDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowTrayIcon);
        
        /// <summary>
        /// The event carries no arguments, so the new number of clients is not passed with it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void OnNumberOfClientsUsingDevicesChanged();
    }
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IVelnonorDeviceManagementConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVelnonorDeviceManagementConnectPointEvents_OnNumberOfClientsUsingDevicesChangedEventHandler();
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IVelnonorDeviceManagementConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVelnonorDeviceManagementConnectPointEvents_OnPropertiesChangedEventHandler([System.Runtime.InteropServices.InAttribute()] bool bShowErrorDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowInfoDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowArmStatusDlgs, [System.Runtime.InteropServices.InAttribute()] bool bShowTrayIcon);
    /// <summary>
    /// This interface is identified by its own GUID and is also dispatch-only, so its DispIds 1 and
    /// 2 are separate from the numbers used by the device-management sink above.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("4F7BA2AA-CCB4-4985-AB6E-60E5592C2727")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(4096)]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(2)]
    public interface _IVelnonorSettingsConnectPointEvents {
        
        /// <summary>
        /// DispId 1 reports a single changed setting through two strings marshaled as COM BSTRs,
        /// unlike DispId 2, which carries no data.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void OnSingleSettingChanged([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Setting, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string Parameter);
        
        /// <summary>
        /// OnSettingsListUpdated takes no arguments, and the delegate below mirrors it with an
        /// empty parameter list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void OnSettingsListUpdated();
    }
    
    /// <summary>
    ///Delegate class to handle the event raised by the _IVelnonorSettingsConnectPointEvents custom control's event
    ///</summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IVelnonorSettingsConnectPointEvents_OnSettingsListUpdatedEventHandler();
}
