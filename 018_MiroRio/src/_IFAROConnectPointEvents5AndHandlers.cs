/*
 * Declares the managed form of a COM dispatch event interface and a set of delegate types whose
 * parameter lists match its callbacks. A COM source raises each event through IDispatch::Invoke
 * with a dispatch ID. The runtime sends that call to the interface method with the same DispId and
 * passes the arguments by position. The delegates give ordinary .NET methods the same shapes as
 * those callbacks. The interface and delegates hold no state and need no call order of their own.
 */
namespace MiroRio {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport means no managed body exists for these methods, and the GUID names the interface
    /// to COM. The GUID has to match the event interface the source expects, or a sink built on it
    /// cannot be advised. InterfaceIsIDispatch makes every call late-bound, so the order of members
    /// here does not matter, but each DispId does. FHidden only hides the interface from type
    /// library browsers and has no runtime effect.
    /// </summary>
    [ComImport()]
    [GuidAttribute("52FD2AB4-0C98-4A03-94E5-B92312A7CC81")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FHidden)]
    public interface _IFAROConnectPointEvents5 {
        
        /// <summary>
        /// Dispatch ID 1 carries 32 positional arguments: six pose values (dX to dC), seven dE
        /// values, dTemp, four ints, seven raw temperatures and seven stress differences. Arguments
        /// are matched by position, not by name. Swapping dA and dB would silently put the source's
        /// second angle into dA, because both are double and no type mismatch would be raised.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ReadDeviceUpdate([In] double dX, [In] double dY, [In] double dZ, [In] double dA, [In] double dB, [In] double dC, [In] double dE1, [In] double dE2, [In] double dE3, [In] double dE4, [In] double dE5, [In] double dE6, [In] double dE7, [In] double dTemp, [In] int dwTimeStamp, [In] int nEndStops, [In] int nButtons, [In] int lStressStops, [In] double dRawTemp1, [In] double dRawTemp2, [In] double dRawTemp3, [In] double dRawTemp4, [In] double dRawTemp5, [In] double dRawTemp6, [In] double dRawTemp7, [In] double dStressDiff1, [In] double dStressDiff2, [In] double dStressDiff3, [In] double dStressDiff4, [In] double dStressDiff5, [In] double dStressDiff6, [In] double dStressDiff7);
        
        /// <summary>
        /// This has the same 32-argument list as DispId 1, so only dispatch ID 2 tells the two
        /// events apart. Changing either DispId would route the source's hit notifications into the
        /// update method, or the reverse.
        /// </summary>
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ReadDeviceOnHit([In] double dX, [In] double dY, [In] double dZ, [In] double dA, [In] double dB, [In] double dC, [In] double dE1, [In] double dE2, [In] double dE3, [In] double dE4, [In] double dE5, [In] double dE6, [In] double dE7, [In] double dTemp, [In] int dwTimeStamp, [In] int nEndStops, [In] int nButtons, [In] int lStressStops, [In] double dRawTemp1, [In] double dRawTemp2, [In] double dRawTemp3, [In] double dRawTemp4, [In] double dRawTemp5, [In] double dRawTemp6, [In] double dRawTemp7, [In] double dStressDiff1, [In] double dStressDiff2, [In] double dStressDiff3, [In] double dStressDiff4, [In] double dStressDiff5, [In] double dStressDiff6, [In] double dStressDiff7);
        
        /// <summary>
        /// Dispatch ID 3 delivers one 32-bit signed integer. A value that does not fit int would
        /// fail or be coerced by dispatch, not widened.
        /// </summary>
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnConnect([In] int lHandle);
        
        /// <summary>
        /// Dispatch ID 4 has the same single int as DispId 3. One handler signature can therefore
        /// serve both connect and disconnect, while the DispId decides which of them is raised.
        /// </summary>
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnDisconnect([In] int lHandle);
        
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT. ImageData
        /// therefore arrives as whatever managed object that VARIANT converts to, and a handler has
        /// to check and cast its runtime type. The row and column counts arrive as separate ints
        /// and are not derived from the object, so a handler should confirm they agree with its
        /// size before indexing.
        /// </summary>
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnImageUpdate([In] [MarshalAs(UnmanagedType.Struct)] object ImageData, [In] int nRows, [In] int nColumns);
        
        /// <summary>
        /// Three VARIANT objects come first, at positions 1 to 3. Positions 4 to 35 then repeat the
        /// 32 scalars of DispId 1 in the same order, 35 arguments in all. The timestamp parameter
        /// here is spelled dwTimeStmp. Since dispatch matches by position, that spelling has no
        /// effect on marshalling.
        /// </summary>
        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnPositionUpdate([In] [MarshalAs(UnmanagedType.Struct)] object varXs, [In] [MarshalAs(UnmanagedType.Struct)] object varYs, [In] [MarshalAs(UnmanagedType.Struct)] object varZs, [In] double dX, [In] double dY, [In] double dZ, [In] double dA, [In] double dB, [In] double dC, [In] double dE1, [In] double dE2, [In] double dE3, [In] double dE4, [In] double dE5, [In] double dE6, [In] double dE7, [In] double dTemp, [In] int dwTimeStmp, [In] int nEndStops, [In] int nButtons, [In] int lStressStops, [In] double dRawTemp1, [In] double dRawTemp2, [In] double dRawTemp3, [In] double dRawTemp4, [In] double dRawTemp5, [In] double dRawTemp6, [In] double dRawTemp7, [In] double dStressDiff1, [In] double dStressDiff2, [In] double dStressDiff3, [In] double dStressDiff4, [In] double dStressDiff5, [In] double dStressDiff6, [In] double dStressDiff7);
        
        /// <summary>
        /// Dispatch ID 7 passes only three VARIANTs, each received as a plain object. A handler has
        /// to test their runtime types before use, because nothing in this signature fixes them.
        /// </summary>
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCGUpdate([In] [MarshalAs(UnmanagedType.Struct)] object varStatus, [In] [MarshalAs(UnmanagedType.Struct)] object varCGs, [In] [MarshalAs(UnmanagedType.Struct)] object varCols);
    }
    

    /// <summary>
    /// ComVisible(false) keeps this delegate out of any exported type library, so it serves managed
    /// callers only. Its parameters copy DispId 1 one for one. InAttribute matters only if the
    /// delegate is ever marshalled to unmanaged code.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents5_ReadDeviceUpdateEventHandler([System.Runtime.InteropServices.InAttribute()] double dX, [System.Runtime.InteropServices.InAttribute()] double dY, [System.Runtime.InteropServices.InAttribute()] double dZ, [System.Runtime.InteropServices.InAttribute()] double dA, [System.Runtime.InteropServices.InAttribute()] double dB, [System.Runtime.InteropServices.InAttribute()] double dC, [System.Runtime.InteropServices.InAttribute()] double dE1, [System.Runtime.InteropServices.InAttribute()] double dE2, [System.Runtime.InteropServices.InAttribute()] double dE3, [System.Runtime.InteropServices.InAttribute()] double dE4, [System.Runtime.InteropServices.InAttribute()] double dE5, [System.Runtime.InteropServices.InAttribute()] double dE6, [System.Runtime.InteropServices.InAttribute()] double dE7, [System.Runtime.InteropServices.InAttribute()] double dTemp, [System.Runtime.InteropServices.InAttribute()] int dwTimeStamp, [System.Runtime.InteropServices.InAttribute()] int nEndStops, [System.Runtime.InteropServices.InAttribute()] int nButtons, [System.Runtime.InteropServices.InAttribute()] int lStressStops, [System.Runtime.InteropServices.InAttribute()] double dRawTemp1, [System.Runtime.InteropServices.InAttribute()] double dRawTemp2, [System.Runtime.InteropServices.InAttribute()] double dRawTemp3, [System.Runtime.InteropServices.InAttribute()] double dRawTemp4, [System.Runtime.InteropServices.InAttribute()] double dRawTemp5, [System.Runtime.InteropServices.InAttribute()] double dRawTemp6, [System.Runtime.InteropServices.InAttribute()] double dRawTemp7, [System.Runtime.InteropServices.InAttribute()] double dStressDiff1, [System.Runtime.InteropServices.InAttribute()] double dStressDiff2, [System.Runtime.InteropServices.InAttribute()] double dStressDiff3, [System.Runtime.InteropServices.InAttribute()] double dStressDiff4, [System.Runtime.InteropServices.InAttribute()] double dStressDiff5, [System.Runtime.InteropServices.InAttribute()] double dStressDiff6, [System.Runtime.InteropServices.InAttribute()] double dStressDiff7);
    
    /// <summary>
    /// This has the same parameter list as the update delegate above. One method can be bound to
    /// both types, but an instance of one delegate type cannot be assigned to a variable of the
    /// other without wrapping it.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents5_ReadDeviceOnHitEventHandler([System.Runtime.InteropServices.InAttribute()] double dX, [System.Runtime.InteropServices.InAttribute()] double dY, [System.Runtime.InteropServices.InAttribute()] double dZ, [System.Runtime.InteropServices.InAttribute()] double dA, [System.Runtime.InteropServices.InAttribute()] double dB, [System.Runtime.InteropServices.InAttribute()] double dC, [System.Runtime.InteropServices.InAttribute()] double dE1, [System.Runtime.InteropServices.InAttribute()] double dE2, [System.Runtime.InteropServices.InAttribute()] double dE3, [System.Runtime.InteropServices.InAttribute()] double dE4, [System.Runtime.InteropServices.InAttribute()] double dE5, [System.Runtime.InteropServices.InAttribute()] double dE6, [System.Runtime.InteropServices.InAttribute()] double dE7, [System.Runtime.InteropServices.InAttribute()] double dTemp, [System.Runtime.InteropServices.InAttribute()] int dwTimeStamp, [System.Runtime.InteropServices.InAttribute()] int nEndStops, [System.Runtime.InteropServices.InAttribute()] int nButtons, [System.Runtime.InteropServices.InAttribute()] int lStressStops, [System.Runtime.InteropServices.InAttribute()] double dRawTemp1, [System.Runtime.InteropServices.InAttribute()] double dRawTemp2, [System.Runtime.InteropServices.InAttribute()] double dRawTemp3, [System.Runtime.InteropServices.InAttribute()] double dRawTemp4, [System.Runtime.InteropServices.InAttribute()] double dRawTemp5, [System.Runtime.InteropServices.InAttribute()] double dRawTemp6, [System.Runtime.InteropServices.InAttribute()] double dRawTemp7, [System.Runtime.InteropServices.InAttribute()] double dStressDiff1, [System.Runtime.InteropServices.InAttribute()] double dStressDiff2, [System.Runtime.InteropServices.InAttribute()] double dStressDiff3, [System.Runtime.InteropServices.InAttribute()] double dStressDiff4, [System.Runtime.InteropServices.InAttribute()] double dStressDiff5, [System.Runtime.InteropServices.InAttribute()] double dStressDiff6, [System.Runtime.InteropServices.InAttribute()] double dStressDiff7);
    
    /// <summary>
    /// This mirrors DispId 3 with a single int and is likewise hidden from COM.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents5_OnConnectEventHandler([System.Runtime.InteropServices.InAttribute()] int lHandle);
    
    /// <summary>
    /// This matches DispId 4. Because its shape equals the connect delegate, one method with one
    /// int parameter can be bound to either.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents5_OnDisconnectEventHandler([System.Runtime.InteropServices.InAttribute()] int lHandle);
    
    /// <summary>
    /// This mirrors DispId 6, including the VARIANT marshalling on the first three object
    /// parameters, followed by the same 32 scalars. Keeping this order identical to the interface
    /// lets a handler forward its arguments straight through without reordering.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents5_OnPositionUpdateEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varXs, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varYs, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object varZs, [System.Runtime.InteropServices.InAttribute()] double dX, [System.Runtime.InteropServices.InAttribute()] double dY, [System.Runtime.InteropServices.InAttribute()] double dZ, [System.Runtime.InteropServices.InAttribute()] double dA, [System.Runtime.InteropServices.InAttribute()] double dB, [System.Runtime.InteropServices.InAttribute()] double dC, [System.Runtime.InteropServices.InAttribute()] double dE1, [System.Runtime.InteropServices.InAttribute()] double dE2, [System.Runtime.InteropServices.InAttribute()] double dE3, [System.Runtime.InteropServices.InAttribute()] double dE4, [System.Runtime.InteropServices.InAttribute()] double dE5, [System.Runtime.InteropServices.InAttribute()] double dE6, [System.Runtime.InteropServices.InAttribute()] double dE7, [System.Runtime.InteropServices.InAttribute()] double dTemp, [System.Runtime.InteropServices.InAttribute()] int dwTimeStmp, [System.Runtime.InteropServices.InAttribute()] int nEndStops, [System.Runtime.InteropServices.InAttribute()] int nButtons, [System.Runtime.InteropServices.InAttribute()] int lStressStops, [System.Runtime.InteropServices.InAttribute()] double dRawTemp1, [System.Runtime.InteropServices.InAttribute()] double dRawTemp2, [System.Runtime.InteropServices.InAttribute()] double dRawTemp3, [System.Runtime.InteropServices.InAttribute()] double dRawTemp4, [System.Runtime.InteropServices.InAttribute()] double dRawTemp5, [System.Runtime.InteropServices.InAttribute()] double dRawTemp6, [System.Runtime.InteropServices.InAttribute()] double dRawTemp7, [System.Runtime.InteropServices.InAttribute()] double dStressDiff1, [System.Runtime.InteropServices.InAttribute()] double dStressDiff2, [System.Runtime.InteropServices.InAttribute()] double dStressDiff3, [System.Runtime.InteropServices.InAttribute()] double dStressDiff4, [System.Runtime.InteropServices.InAttribute()] double dStressDiff5, [System.Runtime.InteropServices.InAttribute()] double dStressDiff6, [System.Runtime.InteropServices.InAttribute()] double dStressDiff7);
    
    /// <summary>
    /// This delegate carries lf-prefixed parameter names but has the same 32 types, in the same
    /// order, as the ReadDeviceOnHit delegate above. Delegate binding ignores parameter names, so a
    /// method written for either can be bound to this one.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents3_ReadDeviceOnHitEventHandler([System.Runtime.InteropServices.In] double lfX, [System.Runtime.InteropServices.In] double lfY, [System.Runtime.InteropServices.In] double lfZ, [System.Runtime.InteropServices.In] double lfA, [System.Runtime.InteropServices.In] double lfB, [System.Runtime.InteropServices.In] double lfC, [System.Runtime.InteropServices.In] double lfE1, [System.Runtime.InteropServices.In] double lfE2, [System.Runtime.InteropServices.In] double lfE3, [System.Runtime.InteropServices.In] double lfE4, [System.Runtime.InteropServices.In] double lfE5, [System.Runtime.InteropServices.In] double lfE6, [System.Runtime.InteropServices.In] double lfE7, [System.Runtime.InteropServices.In] double lfTemperature, [System.Runtime.InteropServices.In] int dwTimeStamp, [System.Runtime.InteropServices.In] int nEndStops, [System.Runtime.InteropServices.In] int nButtons, [System.Runtime.InteropServices.In] int lStressStops, [System.Runtime.InteropServices.In] double lfRawTemperatures1, [System.Runtime.InteropServices.In] double lfRawTemperatures2, [System.Runtime.InteropServices.In] double lfRawTemperatures3, [System.Runtime.InteropServices.In] double lfRawTemperatures4, [System.Runtime.InteropServices.In] double lfRawTemperatures5, [System.Runtime.InteropServices.In] double lfRawTemperatures6, [System.Runtime.InteropServices.In] double lfRawTemperatures7, [System.Runtime.InteropServices.In] double lfStressStopDifference1, [System.Runtime.InteropServices.In] double lfStressStopDifference2, [System.Runtime.InteropServices.In] double lfStressStopDifference3, [System.Runtime.InteropServices.In] double lfStressStopDifference4, [System.Runtime.InteropServices.In] double lfStressStopDifference5, [System.Runtime.InteropServices.In] double lfStressStopDifference6, [System.Runtime.InteropServices.In] double lfStressStopDifference7);
    
    /// <summary>
    /// This has the same 32-type list as the delegate above and the update delegate, with
    /// lfTemperature, lfRawTemperatures and lfStressStopDifference naming the slots that the other
    /// delegates call dTemp, dRawTemp and dStressDiff.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IFAROConnectPointEvents3_ReadDeviceUpdateEventHandler([System.Runtime.InteropServices.In] double lfX, [System.Runtime.InteropServices.In] double lfY, [System.Runtime.InteropServices.In] double lfZ, [System.Runtime.InteropServices.In] double lfA, [System.Runtime.InteropServices.In] double lfB, [System.Runtime.InteropServices.In] double lfC, [System.Runtime.InteropServices.In] double lfE1, [System.Runtime.InteropServices.In] double lfE2, [System.Runtime.InteropServices.In] double lfE3, [System.Runtime.InteropServices.In] double lfE4, [System.Runtime.InteropServices.In] double lfE5, [System.Runtime.InteropServices.In] double lfE6, [System.Runtime.InteropServices.In] double lfE7, [System.Runtime.InteropServices.In] double lfTemperature, [System.Runtime.InteropServices.In] int dwTimeStamp, [System.Runtime.InteropServices.In] int nEndStops, [System.Runtime.InteropServices.In] int nButtons, [System.Runtime.InteropServices.In] int lStressStops, [System.Runtime.InteropServices.In] double lfRawTemperatures1, [System.Runtime.InteropServices.In] double lfRawTemperatures2, [System.Runtime.InteropServices.In] double lfRawTemperatures3, [System.Runtime.InteropServices.In] double lfRawTemperatures4, [System.Runtime.InteropServices.In] double lfRawTemperatures5, [System.Runtime.InteropServices.In] double lfRawTemperatures6, [System.Runtime.InteropServices.In] double lfRawTemperatures7, [System.Runtime.InteropServices.In] double lfStressStopDifference1, [System.Runtime.InteropServices.In] double lfStressStopDifference2, [System.Runtime.InteropServices.In] double lfStressStopDifference3, [System.Runtime.InteropServices.In] double lfStressStopDifference4, [System.Runtime.InteropServices.In] double lfStressStopDifference5, [System.Runtime.InteropServices.In] double lfStressStopDifference6, [System.Runtime.InteropServices.In] double lfStressStopDifference7);
}
