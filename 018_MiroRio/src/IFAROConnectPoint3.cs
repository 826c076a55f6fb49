#pragma warning disable 1591

namespace MiroRio
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// ComImport with this Guid tells the runtime to get the interface from the COM object by
    /// QueryInterface on that IID, so the Guid must match the server's interface exactly. With no
    /// InterfaceType attribute the interface is treated as dual, and calls go through vtable slots
    /// in declaration order, not by DispId. The members must therefore keep this order, which is
    /// why DispIds 45 to 48 stay at the end despite their lower numbers. Reordering them would send
    /// calls to the wrong server method.
    /// </summary>
    [ComImport()]
    [Guid("B2CE13D2-2A3B-45EC-916C-532E9ED9DC5D")]
    [TypeLibType(4176)]
    public interface IFAROConnectPoint3
    {
        
        /// <summary>
        /// No method sets PreserveSig, so the runtime turns a failing HRESULT into an exception,
        /// and the declared int is the method's retval, not the HRESULT. The serial number is
        /// marshaled into a BSTR for the call and released afterwards.
        /// </summary>
        [DispId(1)]
        [TypeLibFunc(1088)]
        int Open([In()] [MarshalAs(UnmanagedType.BStr)] string bstrSerialNumber);
        
        [DispId(2)]
        [TypeLibFunc(1088)]
        int Close([In()] int lHandle);
        
        [DispId(3)]
        [TypeLibFunc(1088)]
        int GetErrorStatus([In()] int lHandle);
        
        /// <summary>
        /// All nineteen outputs arrive from one call, so a caller gets coordinates, extra values,
        /// temperature, timestamp and counters together instead of through separate calls. C#
        /// requires a variable for every out argument, even for values the caller ignores.
        /// </summary>
        [DispId(4)]
        [TypeLibFunc(1088)]
        int ReadDevice(
                    [In()] int lHandle, 
                    out double lfX, 
                    out double lfY, 
                    out double lfZ, 
                    out double lfA, 
                    out double lfB, 
                    out double lfC, 
                    out double lfE1, 
                    out double lfE2, 
                    out double lfE3, 
                    out double lfE4, 
                    out double lfE5, 
                    out double lfE6, 
                    out double lfE7, 
                    out double lfTemperature, 
                    out int lTimeStamp, 
                    out int nEndStops, 
                    out int nButtons, 
                    out int nErrors, 
                    out int nWaiting);
        
        /// <summary>
        /// The server allocates the BSTR. The marshaler copies it into a managed string and frees
        /// the native copy, so the caller is left holding no unmanaged memory.
        /// </summary>
        [DispId(5)]
        [TypeLibFunc(1088)]
        int GetSerialNumber(
                    [In()] int lHandle, 
                    [Out()] [MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        
        /// <summary>
        /// Flags such as bEnable are plain 32-bit ints, not bool, so the marshaler does no bool
        /// conversion, and which values mean on or off is up to the server.
        /// </summary>
        [DispId(6)]
        [TypeLibFunc(1088)]
        int EnableReferenceDlg(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        [DispId(7)]
        [TypeLibFunc(1088)]
        int EnableMouseMove(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        [DispId(8)]
        [TypeLibFunc(1088)]
        int EnableErrorDlg(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        [DispId(9)]
        [TypeLibFunc(1088)]
        int GetUsbConnectionStatus([In()] int lHandle);
        
        /// <summary>
        /// The count comes back through nDevices, while the int return is a separate retval. A
        /// caller must read nDevices and not the return value to get the number of devices.
        /// </summary>
        [DispId(10)]
        [TypeLibFunc(1088)]
        int GetNumberOfDevices(out int nDevices);
        
        [DispId(11)]
        [TypeLibFunc(1088)]
        int OpenFirstDetected();
        
        /// <summary>
        /// nIndex is passed with no managed range check, so an index the server rejects shows up
        /// either through the server's return value or as an exception raised from its HRESULT.
        /// </summary>
        [DispId(12)]
        [TypeLibFunc(1088)]
        int Enumerate(
                    [In()] int nIndex, 
                    [Out()] [MarshalAs(UnmanagedType.BStr)] out string bstrName);
        
        [DispId(13)]
        [TypeLibFunc(1088)]
        int SetHandleOfDeviceAboutToBeAdvised([In()] int lHandle);
        
        /// <summary>
        /// Looking up by name yields the probe's index in nIndex, along with the same probe values
        /// in the same order that GetProbeByIndex returns after its name. This lets a caller move
        /// between name-based and index-based calls.
        /// </summary>
        [DispId(14)]
        [TypeLibFunc(1088)]
        int GetProbeByName(
                    [In()] int lHandle, 
                    [In()] [MarshalAs(UnmanagedType.BStr)] string bstrName, 
                    out double lfX, 
                    out double lfY, 
                    out double lfZ, 
                    out double lfDiameter, 
                    out double lf2SigmaError, 
                    out double lfMaxError, 
                    out int lDebounce, 
                    out int lAuxiliary, 
                    out double lfTemperature, 
                    out double lfTempCoeff, 
                    out int lCalibrationTimeDate, 
                    out int nIndex);
        
        /// <summary>
        /// These outputs, from bstrName through lCalibrationTimeDate, match the inputs of
        /// SetProbeByIndex (DispId 30) one for one. A read-modify-write can pass every value back
        /// in the same order.
        /// </summary>
        [DispId(15)]
        [TypeLibFunc(1088)]
        int GetProbeByIndex(
                    [In()] int lHandle, 
                    [In()] int nIndex, 
                    [Out()] [MarshalAs(UnmanagedType.BStr)] out string bstrName, 
                    out double lfX, 
                    out double lfY, 
                    out double lfZ, 
                    out double lfDiameter, 
                    out double lf2SigmaError, 
                    out double lfMaxError, 
                    out int lDebounce, 
                    out int lAuxiliary, 
                    out double lfTemperature, 
                    out double lfTempCoeff, 
                    out int lCalibrationTimeDate);
        
        [DispId(16)]
        [TypeLibFunc(1088)]
        int GetMaxProbeIndex([In()] int lHandle);
        
        [DispId(17)]
        [TypeLibFunc(1088)]
        int GetMaxEnumerateIndex();
        
        [DispId(18)]
        [TypeLibFunc(1088)]
        int EnableProbe(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        [DispId(19)]
        [TypeLibFunc(1088)]
        int SetUnitScale(
                    [In()] int lHandle, 
                    [In()] double lfUnitScale);
        
        [DispId(20)]
        [TypeLibFunc(1088)]
        int SetAuxiliaryProbe(
                    [In()] int lHandle, 
                    [In()] int nIndex, 
                    [In()] int bEnable, 
                    [In()] int lDebounce);
        
        [DispId(21)]
        [TypeLibFunc(1088)]
        int GetUnitScale(
                    [In()] int lHandle, 
                    out double lfUnitScale);
        
        /// <summary>
        /// The old limit comes back in lPreviousMax, so a caller that changes the rate for a while
        /// can restore it later by passing that value back in.
        /// </summary>
        [DispId(22)]
        [TypeLibFunc(1088)]
        int SetMaxEventUpdatesPerSecond(
                    [In()] int lHandle, 
                    [In()] int lMaxUpdates, 
                    out int lPreviousMax);
        
        [DispId(23)]
        [TypeLibFunc(1088)]
        int GetMaxEventUpdatesPerSecond(
                    [In()] int lHandle, 
                    out int lMaxUpdates);
        
        [DispId(24)]
        [TypeLibFunc(1088)]
        int GetFirmwareVersion(
                    [In()] int lHandle, 
                    out int nProductId, 
                    out int nFirmwareVersion);
        
        [DispId(25)]
        [TypeLibFunc(1088)]
        int GetCalibrationDate(
                    [In()] int lHandle, 
                    out int lDate);
        
        [DispId(26)]
        [TypeLibFunc(1088)]
        int GetMachineMode(
                    [In()] int lHandle, 
                    out int nMode);
        
        [DispId(27)]
        [TypeLibFunc(1088)]
        int SetMouseParameters(
                    [In()] int lHandle, 
                    [In()] int lSensitivity, 
                    [In()] int nFlipAxis, 
                    [In()] int nBackButtonMode);
        
        [DispId(28)]
        [TypeLibFunc(1088)]
        int GetMouseParameters(
                    [In()] int lHandle, 
                    out int lSensitivity, 
                    out int nFlipAxis, 
                    out int nBackButtonMode);
        
        [DispId(29)]
        [TypeLibFunc(1088)]
        int SetMachineMode(
                    [In()] int lHandle, 
                    [In()] int nMode);
        
        /// <summary>
        /// The argument order here mirrors the outputs of GetProbeByIndex. Swapping two same-typed
        /// arguments, such as lfDiameter and lf2SigmaError, would still compile but would write the
        /// wrong fields on the server.
        /// </summary>
        [DispId(30)]
        [TypeLibFunc(1088)]
        int SetProbeByIndex(
                    [In()] int lHandle, 
                    [In()] int nIndex, 
                    [In()] [MarshalAs(UnmanagedType.BStr)] string bstrName, 
                    [In()] double lfX, 
                    [In()] double lfY, 
                    [In()] double lfZ, 
                    [In()] double lfDiameter, 
                    [In()] double lf2SigmaError, 
                    [In()] double lfMaxError, 
                    [In()] int lDebounce, 
                    [In()] int lAuxiliary, 
                    [In()] double lfTemperature, 
                    [In()] double lfTempCoeff, 
                    [In()] int lCalibrationTimeDate);
        
        [DispId(31)]
        [TypeLibFunc(1088)]
        int SetCurrentProbeByIndex(
                    [In()] int lHandle, 
                    [In()] int nProbeIndex);
        
        [DispId(32)]
        [TypeLibFunc(1088)]
        int GetCurrentProbeIndex(
                    [In()] int lHandle, 
                    out int nCurrentProbeIndex);
        
        [DispId(33)]
        [TypeLibFunc(1088)]
        int GetAuxiliaryProbe(
                    [In()] int lHandle, 
                    [In()] int nIndex, 
                    out int bEnable, 
                    out int lDebounce);
        
        [DispId(34)]
        [TypeLibFunc(1088)]
        int GetNumberOfJoints([In()] int lHandle);
        
        [DispId(35)]
        [TypeLibFunc(1088)]
        int GetBatteryVoltage(
                    [In()] int lHandle, 
                    out double lfVoltage, 
                    out double lfCurrent, 
                    out double lfPercentRemaining);
        
        [DispId(36)]
        [TypeLibFunc(1088)]
        int GetRawTemperature(
                    [In()] int lHandle, 
                    [In()] int nIndex, 
                    out double lfTemperature);
        
        [DispId(37)]
        [TypeLibFunc(1088)]
        int SetStressStopsEnable(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        /// <summary>
        /// bSaveSetting is a separate int flag from the multiplier, so a caller chooses per call
        /// whether the server should keep the value; the values it accepts are defined by the
        /// server.
        /// </summary>
        [DispId(38)]
        [TypeLibFunc(1088)]
        int SetStressStopsMultiplier(
                    [In()] int lHandle, 
                    [In()] double lfMultiplier, 
                    [In()] int bSaveSetting);
        
        [DispId(39)]
        [TypeLibFunc(1088)]
        int GetStressStopsMultiplier(
                    [In()] int lHandle, 
                    out double lfMultiplier);
        
        [DispId(40)]
        [TypeLibFunc(1088)]
        int GetStressStopsEnable(
                    [In()] int lHandle, 
                    out int bEnable);
        
        [DispId(41)]
        [TypeLibFunc(1088)]
        int AreStressStopsAvailable([In()] int lDevice);
        
        [DispId(42)]
        [TypeLibFunc(1088)]
        int GetProbeTemperatureSensorValue(
                    [In()] int lHandle, 
                    out double lfTemperature);
        
        [DispId(43)]
        [TypeLibFunc(1088)]
        int GetCertificationDate(
                    [In()] int lHandle, 
                    out int lDate);
        
        [DispId(44)]
        [TypeLibFunc(1088)]
        int GetAccuracySpec(
                    [In()] int lHandle, 
                    out double pAccuracy);
        
        /// <summary>
        /// DispIds jump from 44 to 100 here. Only declaration order decides each vtable slot, so
        /// the gap has no effect on early-bound calls.
        /// </summary>
        [DispId(100)]
        [TypeLibFunc(1088)]
        int GetCurrentStatus([In()] int lHandle);
        
        [DispId(101)]
        [TypeLibFunc(1088)]
        int FlashEraseSector(
                    [In()] int lHandle, 
                    [In()] int nSector);
        
        [DispId(102)]
        [TypeLibFunc(1088)]
        int FlashWriteFile(
                    [In()] int lHandle, 
                    [In()] [MarshalAs(UnmanagedType.BStr)] string sFileName, 
                    [In()] int bBrowse);
        
        [DispId(103)]
        [TypeLibFunc(1088)]
        int StartLoader([In()] int lHandle);
        
        [DispId(104)]
        [TypeLibFunc(1088)]
        int RebootDSP([In()] int lHandle);
        
        /// <summary>
        /// uBuffer is allocated by the caller and marked [Out], so the server's data is visible in
        /// that array after the call. The marshaler does not create the array, so it must exist
        /// before the call.
        /// </summary>
        [DispId(105)]
        [TypeLibFunc(1088)]
        int ReadDspMemoryBytes(
                    [In()] int lHandle, 
                    [Out()] [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=0, SizeConst=1024)] uint[] uBuffer, 
                    [In()] int lAddress, 
                    [In()] int lSize);
        
        [DispId(106)]
        [TypeLibFunc(1088)]
        int StartSerind([In()] int lHandle);
        
        /// <summary>
        /// The ids come back as unsigned 16-bit values, so results above 32767 stay positive
        /// instead of wrapping to negative numbers as a short would.
        /// </summary>
        [DispId(107)]
        [TypeLibFunc(1088)]
        int GetVendorId(
                    [In()] int lHandle, 
                    out ushort uId);
        
        [DispId(108)]
        [TypeLibFunc(1088)]
        int GetProductId(
                    [In()] int lHandle, 
                    out ushort uId);
        
        [DispId(109)]
        [TypeLibFunc(1088)]
        int GetRevisionId(
                    [In()] int lHandle, 
                    out ushort uRevision);
        
        [DispId(110)]
        [TypeLibFunc(1088)]
        int GetNodeStatus(
                    [In()] int lHandle, 
                    [In()] int nNode, 
                    out int lStatus);
        
        [DispId(111)]
        [TypeLibFunc(1088)]
        int ClearNodeStatus(
                    [In()] int lHandle, 
                    [In()] int nNode, 
                    out int lStatus);
        
        [DispId(112)]
        [TypeLibFunc(1088)]
        int ReadDspMemorySingleWord(
                    [In()] int lHandle, 
                    [In()] int lAddress, 
                    out int lValue);
        
        /// <summary>
        /// theRawData is a struct filled by value. The marshaler copies the server's unmanaged
        /// layout into it, so the field order and sizes of PositionPacket3 must match what the
        /// server writes.
        /// </summary>
        [DispId(113)]
        [TypeLibFunc(1088)]
        int ReadRawDevice(
                    [In()] int lHandle, 
                    out PositionPacket3 theRawData);
        
        [DispId(114)]
        [TypeLibFunc(1088)]
        int ResetNodeReference(
                    [In()] int lHandle, 
                    [In()] int nNode);
        
        [DispId(115)]
        [TypeLibFunc(1088)]
        int SetHandleLed(
                    [In()] int lHandle, 
                    [In()] int nSet);
        
        [DispId(116)]
        [TypeLibFunc(1088)]
        int Set485DeviceActive(
                    [In()] int lHandle, 
                    [In()] int lActive);
        
        [DispId(117)]
        [TypeLibFunc(1088)]
        int Get485DeviceActive(
                    [In()] int lHandle, 
                    out int lActive);
        
        [DispId(118)]
        [TypeLibFunc(1088)]
        int EnableEncoderCountReset(
                    [In()] int lHandle, 
                    [In()] int nNode);
        
        [DispId(119)]
        [TypeLibFunc(1088)]
        int EnableRawEventAngles(
                    [In()] int lHandle, 
                    [In()] int bEnable);
        
        [DispId(120)]
        [TypeLibFunc(1088)]
        int GetEncoderSerialNumber(
                    [In()] int lHandle, 
                    [In()] int nEncoderIndex, 
                    [Out()] [MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        
        /// <summary>
        /// [In] with ref passes theInRawData by reference but marshals it only toward the server,
        /// so changes the server makes to it are not copied back. The computed packet arrives only
        /// in theOutRawData, and bApplyCorrections is a plain int flag.
        /// </summary>
        [DispId(121)]
        [TypeLibFunc(1088)]
        int ComputePositionFromOriginalPacket(
                    [In()] int lHandle, 
                    [In()] int bApplyCorrections, 
                    [In()] ref PositionPacket3 theInRawData, 
                    out PositionPacket3 theOutRawData);
        
        /// <summary>
        /// ptrStatus is an out struct copied back after the call, so the TransferCaseStatus layout
        /// must match the server's. nIndex and bForceUpdate are passed as plain ints.
        /// </summary>
        [DispId(122)]
        [TypeLibFunc(1088)]
        int GetTransferCaseStatus(
                    [In()] int lHandle, 
                    [In()] int bForceUpdate, 
                    [In()] int nIndex, 
                    out TransferCaseStatus ptrStatus);
        
        /// <summary>
        /// This method and HaveLoaderStay are declared void, so they have no retval to read. A
        /// failing HRESULT still raises an exception, because PreserveSig is not set.
        /// </summary>
        [DispId(123)]
        [TypeLibFunc(1088)]
        void KillServer();
        
        [DispId(124)]
        [TypeLibFunc(1088)]
        void HaveLoaderStay([In()] int lHandle);
        
        [DispId(125)]
        [TypeLibFunc(1088)]
        int DebugFunc(
                    [In()] int lDeviceHandle, 
                    [In()] int nFuncIndex, 
                    [In()] int nFuncParam);
        
        /// <summary>
        /// This call takes no device handle, so its only input is theData, passed by reference and
        /// marshaled inward. All six results come back through the double out parameters.
        /// </summary>
        [DispId(126)]
        [TypeLibFunc(1088)]
        int FindCircle(
                    [In()] ref FindCircleArray theData, 
                    out double lfP, 
                    out double lfA, 
                    out double lfCa, 
                    out double lfCb, 
                    out double lfR, 
                    out double lf2Sig);
        
        [DispId(127)]
        [TypeLibFunc(1088)]
        int GetArmCalibration(
                    [In()] int lHandle, 
                    out double lfCalibrationSigma);
        
        [DispId(128)]
        [TypeLibFunc(1088)]
        void CheckLookUpTable([In()] int lMask);
        
        /// <summary>
        /// UnmanagedType.Struct marshals pSNs as a VARIANT that the runtime converts into a managed
        /// object. The caller must test or cast the result to find its actual type, for example an
        /// array when the VARIANT holds a SAFEARRAY.
        /// </summary>
        [DispId(45)]
        [TypeLibFunc(1088)]
        void GetSerialNumbers(
                    [MarshalAs(UnmanagedType.Struct)] out object pSNs);
        
        /// <summary>
        /// The answer is an int retval, not a bool, so the caller interprets the value the server
        /// returns.
        /// </summary>
        [DispId(46)]
        [TypeLibFunc(1088)]
        int IsRail([In()] int lHandle);
        
        /// <summary>
        /// lCalDate and the two marks are ints while the geometry, scale, error and temperature
        /// values are doubles. SetRailInfo takes exactly this list as inputs, in the same order.
        /// </summary>
        [DispId(47)]
        [TypeLibFunc(1088)]
        int GetRailInfo(
                    [In()] int lHandle, 
                    out double dI, 
                    out double dJ, 
                    out double dK, 
                    out double dTapeScale, 
                    out double d2Sigma, 
                    out double dMaxError, 
                    out int StartMark, 
                    out int EndMark, 
                    out double dTemperature, 
                    out int lCalDate);
        
        /// <summary>
        /// The argument order mirrors the outputs of GetRailInfo. Reading with GetRailInfo,
        /// changing one value and writing the rest back unchanged keeps the other fields intact, as
        /// long as the order is kept.
        /// </summary>
        [DispId(48)]
        [TypeLibFunc(1088)]
        int SetRailInfo(
                    [In()] int lHandle, 
                    [In()] double dI, 
                    [In()] double dJ, 
                    [In()] double dK, 
                    [In()] double dTapeScale, 
                    [In()] double d2Sigma, 
                    [In()] double dMaxError, 
                    [In()] int StartMark, 
                    [In()] int EndMark, 
                    [In()] double dTemperature, 
                    [In()] int lCalDate);
    }
}
#pragma warning restore 1591
