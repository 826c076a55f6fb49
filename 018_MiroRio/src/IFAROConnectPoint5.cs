/*
 * Declares a managed view of a dual COM interface so .NET code can call a device server either
 * through its vtable or through IDispatch. Every member is an InternalCall runtime stub, so the
 * CLR supplies the body and marshals the BSTR strings, VARIANT-wrapped objects, structs and out
 * values. PreserveSig is not applied, so each failed HRESULT becomes an exception, and an int
 * return is the method's retval rather than a status code. Most members take an int handle; Open
 * and OpenFirstDetected take none and return an int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// The Guid must equal the interface ID the server exposes, because the runtime asks the COM
    /// object for that ID when it is cast to this type. With no InterfaceType attribute the
    /// interface counts as dual, so its vtable slots follow those of IUnknown and IDispatch.
    /// Declaration order fixes the slot of each member. Inserting, removing or reordering members
    /// shifts every later early-bound call onto the wrong native function, even though the DispIds
    /// would still match.
    /// </summary>
    [ComImport, Guid("7ACC723C-96FA-454B-9917-5A6283FF4EC0"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IFAROConnectPoint5
    {
        /// <summary>
        /// DispIds are the numbers used for late-bound IDispatch calls and must equal those the
        /// server assigns. They are written in decimal or hex interchangeably, so 0x10 follows 15,
        /// and the order of attributes within a member has no effect. This member takes lDevice
        /// where most others take lHandle.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int AreStressStopsAvailable([In] int lDevice);
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int Close([In] int lHandle);
        /// <summary>
        /// Flag parameters such as bEnable are plain 32-bit ints in the native signature, so a
        /// caller holding a C# bool must convert it to an int itself.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int EnableErrorDlg([In] int lHandle, [In] int bEnable);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        int EnableMouseMove([In] int lHandle, [In] int bEnable);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        int EnableProbe([In] int lHandle, [In] int bEnable);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        int EnableReferenceDlg([In] int lHandle, [In] int bEnable);
        /// <summary>
        /// The out string arrives as a BSTR, which the marshaller copies into a managed string and
        /// then frees, so the caller holds no native memory. Nothing on this side checks nIndex, so
        /// an out-of-range value goes straight to the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(7)]
        int Enumerate([In] int nIndex, [MarshalAs(UnmanagedType.BStr)] out string bstrName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        int GetAccuracySpec([In] int lHandle, out double pAccuracy);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(9)]
        int GetBatteryVoltage([In] int lHandle, out double lfVoltage, out double lfCurrent, out double lfPercentRemaining);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        int GetCalibrationDate([In] int lHandle, out int lDate);
        /// <summary>
        /// Four of these outs are BSTRs, each converted and freed as in Enumerate. SetCameraInfo
        /// (DispId 0x25) takes the same ten values in the same order as inputs, so values read here
        /// can be passed straight back.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetCameraInfo([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string bstrName, [MarshalAs(UnmanagedType.BStr)] out string bstrScanRate, [MarshalAs(UnmanagedType.BStr)] out string bstrScanDensity, out int pnLowThreshold, out int pnHighThreshold, out int pnWidthThreshold, out int pnFrameMode, out int pbScannerOn, [MarshalAs(UnmanagedType.BStr)] out string ImageAlgorithm, out int pnExposure);
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetCertificationDate([In] int lHandle, out int lDate);
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetErrorStatus([In] int lHandle);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(14)]
        int GetFirmwareVersion([In] int lHandle, out int nProductId, out int nFirmwareVersion);
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMachineMode([In] int lHandle, out int nMode);
        /// <summary>
        /// Takes no handle and has no out parameters, so the int retval is the only thing it
        /// delivers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x10)]
        int GetMaxEnumerateIndex();
        [DispId(0x11)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMaxEventUpdatesPerSecond([In] int lHandle, out int lMaxUpdates);
        [DispId(0x12)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetMouseParameters([In] int lHandle, out int lSensitivity, out int nFlipAxis, out int nBackButtonMode);
        /// <summary>
        /// Two values come back: the out count and, as the native [out, retval] slot, the int
        /// return. The signature does not show how the two relate.
        /// </summary>
        [DispId(0x13)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetNumberOfDevices(out int nDevices);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(20)]
        int GetNumberOfJoints([In] int lHandle);
        /// <summary>
        /// Thirteen values come back after the name. SetProbe (DispId 0x2a) takes the same fourteen
        /// fields in the same order, so they can be read, changed and written back. ProbeType is
        /// marshalled according to its own definition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x15)]
        int GetProbe([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string bstrName, out double lfX, out double lfY, out double lfZ, out double lfDiameter, out double lf2SigmaError, out double lfMaxError, out int lDebounce, out ProbeType eProbeType, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate, out double dMinimumAssertTime);
        [DispId(0x16)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetProbeTemperatureSensorValue([In] int lHandle, out double lfTemperature);
        [DispId(0x17)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetRailInfo([In] int lHandle, out double dI, out double dJ, out double dK, out double dTapeScale, out double d2Sigma, out double dMaxError, out int StartMark, out int EndMark, out double dTemperature, out int lCalDate);
        [DispId(0x18)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetRangeFinderEnabled([In] int lHandle, out int pbEnabled);
        [DispId(0x19)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetRawTemperature([In] int lHandle, [In] int nIndex, out double lfTemperature);
        [DispId(0x1a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetStressStopsEnable([In] int lHandle, out int bEnable);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1b)]
        int GetStressStopsMultiplier([In] int lHandle, out double lfMultiplier);
        [DispId(0x1c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetSerialNumber([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        /// <summary>
        /// Declared void, so the native method has no retval slot and the result arrives only
        /// through pSNs. MarshalAs Struct makes that a VARIANT, which becomes a managed object
        /// whose runtime type the caller must test before casting, for example an array when the
        /// server returns a SAFEARRAY.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1d)]
        void GetSerialNumbers([MarshalAs(UnmanagedType.Struct)] out object pSNs);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(30)]
        int GetUnitScale([In] int lHandle, out double lfUnitScale);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x1f)]
        int GetUsbConnectionStatus([In] int lHandle);
        [DispId(0x20)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int IsRail([In] int lHandle);
        /// <summary>
        /// For the length of the call the marshaller allocates a BSTR from the managed string and
        /// frees it afterwards. A null string goes across as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x21)]
        int Open([In, MarshalAs(UnmanagedType.BStr)] string bstrSerialNumber);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x22)]
        int OpenFirstDetected();
        /// <summary>
        /// Nineteen out values are filled in one call, and they bind to the native parameters by
        /// position, not by name. Any change to their order or types must match the server exactly.
        /// ReadDeviceEx (DispId 0x89) has the same list preceded by three VARIANT outs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x23)]
        int ReadDevice([In] int lHandle, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lfE1, out double lfE2, out double lfE3, out double lfE4, out double lfE5, out double lfE6, out double lfE7, out double lfTemperature, out int lTimeStamp, out int nEndStops, out int nButtons, out int nErrors, out int nWaiting);
        [DispId(0x24)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SaveProbe([In] int lHandle);
        /// <summary>
        /// The four string inputs are marked [In], so each BSTR travels only to the server and no
        /// changes come back.
        /// </summary>
        [DispId(0x25)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetCameraInfo([In] int lHandle, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [MarshalAs(UnmanagedType.BStr), In] string bstrScanRate, [In, MarshalAs(UnmanagedType.BStr)] string bstrScanDensity, [In] int nLowThreshold, [In] int nHighThreshold, [In] int nWidthThreshold, [In] int nFrameMode, [In] int bScannerOn, [MarshalAs(UnmanagedType.BStr), In] string ImageAlgorithm, [In] int nExposure);
        [DispId(0x26)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetHandleOfDeviceAboutToBeAdvised([In] int lHandle);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x27)]
        int SetMachineMode([In] int lHandle, [In] int nMode);
        /// <summary>
        /// Both an out value and an int retval come back from this setter, so callers get two
        /// separate results.
        /// </summary>
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetMaxEventUpdatesPerSecond([In] int lHandle, [In] int lMaxUpdates, out int lPreviousMax);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x29)]
        int SetMouseParameters([In] int lHandle, [In] int lSensitivity, [In] int nFlipAxis, [In] int nBackButtonMode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x2a)]
        int SetProbe([In] int lHandle, [In, MarshalAs(UnmanagedType.BStr)] string bstrName, [In] double lfX, [In] double lfY, [In] double lfZ, [In] double lfDiameter, [In] double lf2SigmaError, [In] double lfMaxError, [In] int lDebounce, [In] ProbeType eProbeType, [In] double lfTemperature, [In] double lfTempCoeff, [In] int lCalibrationTimeDate, [In] double dMinimumAssertTime);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x2b)]
        int SetRailInfo([In] int lHandle, [In] double dI, [In] double dJ, [In] double dK, [In] double dTapeScale, [In] double d2Sigma, [In] double dMaxError, [In] int StartMark, [In] int EndMark, [In] double dTemperature, [In] int lCalDate);
        [DispId(0x2c)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetRangeFinderEnabled([In] int lHandle, [In] int bEnabled);
        [DispId(0x2d)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetStressStopsEnable([In] int lHandle, [In] int bEnable);
        /// <summary>
        /// A single call passes a double and an int flag, in that order, after the handle.
        /// </summary>
        [DispId(0x2e)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetStressStopsMultiplier([In] int lHandle, [In] double lfMultiplier, [In] int bSaveSetting);
        /// <summary>
        /// Putting the attributes in one list has the same effect as the separate attribute lines
        /// used above.
        /// </summary>
        [DispId(0x2f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetUnitScale([In] int lHandle, [In] double lfUnitScale);
        /// <summary>
        /// FHidden and FNonBrowsable only hide a member from type library browsers. The runtime
        /// still binds and calls it like any other member. Every member from here through
        /// StartSerind carries both flags. DispIds jump from 0x2f to 100, and only the server's
        /// numbering fixes these values.
        /// </summary>
        [DispId(100), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void CheckLookUpTable([In] int lMask);
        [DispId(0x65), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ClearNodeStatus([In] int lHandle, [In] int nNode, out int lStatus);
        /// <summary>
        /// The input packet goes by reference, and [In] limits its marshalling to the inbound
        /// direction. The result arrives in a separate out packet of the same type, so the caller's
        /// input stays distinct from the computed output.
        /// </summary>
        [DispId(0x66), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int ComputePositionFromOriginalPacket([In] int lHandle, [In] int bApplyCorrections, [In] ref PositionPacket theInRawData, out PositionPacket theOutRawData);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x67)]
        int DebugFunc([In] int lDeviceHandle, [In] int nFuncIndex, [In] int nFuncParam);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x68)]
        int EnableEncoderCountReset([In] int lHandle, [In] int nNode);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x69), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int EnableRawEventAngles([In] int lHandle, [In] int bEnable);
        /// <summary>
        /// Takes no device handle, unlike its neighbours. The data struct goes by reference
        /// inbound, and six doubles come back.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x6a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int FindCircle([In] ref FindCircleArray theData, out double lfP, out double lfA, out double lfCa, out double lfCb, out double lfR, out double lf2Sig);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x6b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int FlashEraseSector([In] int lHandle, [In] int nSector);
        [DispId(0x6c), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int FlashWriteFile([In] int lHandle, [In, MarshalAs(UnmanagedType.BStr)] string sFileName, [In] int bBrowse);
        [DispId(0x6d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int Get485DeviceActive([In] int lHandle, out int lActive);
        [DispId(110), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetArmCalibration([In] int lHandle, out double lfCalibrationSigma);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x6f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetCurrentStatus([In] int lHandle);
        /// <summary>
        /// The explicit Out attribute repeats what the out keyword already implies, so marshalling
        /// matches the other BSTR outs.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x70), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetEncoderSerialNumber([In] int lHandle, [In] int nEncoderIndex, [Out, MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        [DispId(0x71), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int GetNodeStatus([In] int lHandle, [In] int nNode, out int lStatus);
        /// <summary>
        /// The out is a 16-bit ushort, as in GetVendorId, while GetRevisionId uses a 32-bit int.
        /// Each width must match the native parameter, or the server writes past or short of the
        /// managed slot.
        /// </summary>
        [DispId(0x72), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int GetProductId([In] int lHandle, out ushort uId);
        [DispId(0x73), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int GetRevisionId([In] int lHandle, out int uRevision);
        [DispId(0x74), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetTransferCaseStatus([In] int lHandle, [In] int bForceUpdate, [In] int nIndex, out TransferCaseStatus ptrStatus);
        [DispId(0x75), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int GetVendorId([In] int lHandle, out ushort uId);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x76)]
        void HaveLoaderStay([In] int lHandle);
        /// <summary>
        /// Declared void with no handle, so it returns nothing; failures still surface as
        /// exceptions.
        /// </summary>
        [DispId(0x77), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void KillServer();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(120)]
        int RebootDSP([In] int lHandle);
        /// <summary>
        /// The buffer comes back as a VARIANT converted to a managed object that the caller must
        /// type-check. Note that the out buffer comes before the address and size inputs, and
        /// nothing here checks lSize against anything.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x79)]
        int ReadDspMemoryBytes([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] out object sBuffer, [In] int lAddress, [In] int lSize);
        [DispId(0x7a), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ReadDspMemorySingleWord([In] int lHandle, [In] int lAddress, out int lValue);
        /// <summary>
        /// The caller receives a PositionPacket of the same type that
        /// ComputePositionFromOriginalPacket accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x7b), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int ReadRawDevice([In] int lHandle, out PositionPacket theRawData);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x7c), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ResetNodeReference([In] int lHandle, [In] int nNode);
        [DispId(0x7d), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int Set485DeviceActive([In] int lHandle, [In] int lActive);
        [DispId(0x7e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int SetHandleLed([In] int lHandle, [In] int nSet);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x7f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int StartLoader([In] int lHandle);
        [DispId(0x80), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int StartSerind([In] int lHandle);
        /// <summary>
        /// The retval is marshalled as a VARIANT and converted to a managed object, so callers must
        /// inspect its runtime type before use. This member and the next two are not hidden from
        /// browsers.
        /// </summary>
        [DispId(0x81), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAvailableScanRates([In] int lHandle);
        [DispId(130), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAvailableScanDensities([In] int lHandle);
        [DispId(0x83), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAvailableImageProcessingAlgorithms([In] int lHandle);
        /// <summary>
        /// SetAuxiliaryProbe (DispId 0x85) takes the same three values in the same order, so a read
        /// value can be written back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x84), TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
        int GetAuxiliaryProbe([In] int lHandle, out int bEnable, out int lDebounce, out double dMinimumAssertTime);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x85), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetAuxiliaryProbe([In] int lHandle, [In] int bEnable, [In] int lDebounce, [In] double dMinimumAssertTime);
        [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable), DispId(0x86), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int WriteFlashFileNode([In] int lHandle, [In] int nNode, [In, MarshalAs(UnmanagedType.BStr)] string sFileName, [In] int bBrowse);
        /// <summary>
        /// Parameters is converted from a managed object into a VARIANT before the call. A value
        /// the marshaller cannot convert fails on this side before the server is reached. The
        /// response comes back as another VARIANT-wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x87)]
        int PollRemoteData([In] int lHandle, [In, MarshalAs(UnmanagedType.Struct)] object Parameters, [In] int lP, [In] int lR, [MarshalAs(UnmanagedType.Struct)] out object pResponse);
        [DispId(0x88), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetStructuredParameter([In] int lHandle, [In, MarshalAs(UnmanagedType.Struct)] object Parameters, [MarshalAs(UnmanagedType.Struct)] out object pResponse);
        /// <summary>
        /// This is the same nineteen-value list as ReadDevice, preceded by three VARIANT outs, for
        /// twenty-two outs in total. Every position must match the server's order.
        /// </summary>
        [DispId(0x89), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int ReadDeviceEx([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] out object varXs, [MarshalAs(UnmanagedType.Struct)] out object varYs, [MarshalAs(UnmanagedType.Struct)] out object varZs, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lfE1, out double lfE2, out double lfE3, out double lfE4, out double lfE5, out double lfE6, out double lfE7, out double lfTemperature, out int lTimeStamp, out int nEndStops, out int nButtons, out int nErrors, out int nWaiting);
        /// <summary>
        /// Declared void, so both results arrive only through the two VARIANT outs.
        /// </summary>
        [DispId(0x8a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ReadCGs([In] int lHandle, [Out, MarshalAs(UnmanagedType.Struct)] out object varCGs, [Out, MarshalAs(UnmanagedType.Struct)] out object varCols);
        /// <summary>
        /// Image data comes back as a VARIANT-wrapped object alongside separate row and column
        /// counts. ReadCompressedImage at DispId 140 has the same signature, so only the DispId and
        /// vtable slot tell the two apart.
        /// </summary>
        [DispId(0x8b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void ReadImage([In] int lHandle, [Out, MarshalAs(UnmanagedType.Struct)] out object ImageData, out int nRows, out int nColumns);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(140)]
        void ReadCompressedImage([In] int lHandle, [Out, MarshalAs(UnmanagedType.Struct)] out object ImageData, out int nRows, out int nColumns);
        [DispId(0x8d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetCameraAccuracySpec([In] int lHandle, out double pdAccuracy);
        /// <summary>
        /// The struct is filled by the server and copied back according to the layout that its own
        /// definition declares.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x8e)]
        int GetCameraSystemInfo([In] int lHandle, out LaserLineScannerSystemInfo theCameraInfo);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x8f)]
        int GetLineScannerEnabled([In] int lHandle, out int bEnabled);
        [DispId(0x90), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetLineScannerEnabled([In] int lHandle, [In] int bEnabled);
        /// <summary>
        /// Eleven values come back after the handle. SetLineScannerTransformation (DispId 0x92)
        /// takes the same eleven in the same order.
        /// </summary>
        [DispId(0x91), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetLineScannerTransformation([In] int lHandle, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lf2SigmaError, out double lfMaxError, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x92)]
        int SetLineScannerTransformation([In] int lHandle, [In] double lfX, [In] double lfY, [In] double lfZ, [In] double lfA, [In] double lfB, [In] double lfC, [In] double lf2SigmaError, [In] double lfMaxError, [In] double lfTemperature, [In] double lfTempCoeff, [In] int lCalibrationTimeDate);
        [DispId(0x93), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int IsAuxMinAssertTimeFeatureAvailable([In] int lHandle);
        /// <summary>
        /// Only FHidden is set here, not FNonBrowsable, as on SetUsbBufferDepth. The getter returns
        /// the depth as its int retval, and the setter takes it as an int input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0x94), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        int GetUsbBufferDepth([In] int lHandle);
        [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x95), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int SetUsbBufferDepth([In] int lHandle, [In] int lBufferDepth);
    }
}
