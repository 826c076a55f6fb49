/*
 * Declares a COM-creatable class whose methods have no managed bodies. Each method is extern, and
 * because the class carries ComImport, the runtime creates the COM object registered under the
 * class Guid and sends every call to it. Most methods take an int handle as their first argument
 * and return an int, and many also hand back several values through out parameters in a fixed
 * order. Strings cross as BSTRs and object parameters cross as VARIANTs. Events arrive through the
 * event source interface named in the attributes.
 */
namespace MiroRio {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// FCanCreate marks the coclass as creatable. ClassInterface None stops the runtime from
    /// generating a class interface, so callers see only the listed interfaces. The
    /// ComSourceInterfaces string is a null-separated list of event interface names that ends in an
    /// extra null, which is why it ends in "\0\0".
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("4B2E97A4-F16A-4B4C-BC5C-B2193A6AB1EA")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("MiroRio._IFAROConnectPointEvents5\0\0")]
    [ComImport()]
    public class VELNONORConnectPoint5Class : IFAROConnectPoint5, VELNONORConnectPoint5, _IFAROConnectPointEvents5_Event {
        
        /// <summary>
        /// Each DispId is the member's dispatch identifier for late-bound calls and must stay
        /// unique and equal to the type library's value. This method takes lDevice where most
        /// others take lHandle.
        /// </summary>
        [DispId(1)]
        public virtual extern int AreStressStopsAvailable([In()] int lDevice);
        
        [DispId(2)]
        public virtual extern int Close([In()] int lHandle);
        
        /// <summary>
        /// Flags such as bEnable here and throughout are plain int rather than bool, so no boolean
        /// conversion happens and the callee receives exactly the integer passed.
        /// </summary>
        [DispId(3)]
        public virtual extern int EnableErrorDlg([In()] int lHandle, [In()] int bEnable);
        
        [DispId(4)]
        public virtual extern int EnableMouseMove([In()] int lHandle, [In()] int bEnable);
        
        [DispId(5)]
        public virtual extern int EnableProbe([In()] int lHandle, [In()] int bEnable);
        
        [DispId(6)]
        public virtual extern int EnableReferenceDlg([In()] int lHandle, [In()] int bEnable);
        
        /// <summary>
        /// The name comes back as a BSTR out parameter, which the interop marshaler converts to a
        /// managed string. Like GetMaxEnumerateIndex and GetNumberOfDevices, this method takes no
        /// handle.
        /// </summary>
        [DispId(7)]
        public virtual extern int Enumerate([In()] int nIndex, [Out(), MarshalAs(UnmanagedType.BStr)] out string bstrName);
        
        [DispId(8)]
        public virtual extern int GetAccuracySpec([In()] int lHandle, out double pAccuracy);
        
        /// <summary>
        /// Voltage, current and percentage are filled by one call, so all three come from the same
        /// exchange instead of three separate reads.
        /// </summary>
        [DispId(9)]
        public virtual extern int GetBatteryVoltage([In()] int lHandle, out double lfVoltage, out double lfCurrent, out double lfPercentRemaining);
        
        /// <summary>
        /// The date arrives as a raw int with no conversion to DateTime. GetCertificationDate uses
        /// the same shape.
        /// </summary>
        [DispId(10)]
        public virtual extern int GetCalibrationDate([In()] int lHandle, out int lDate);
        
        /// <summary>
        /// Returns ten values in a fixed order: three BSTR strings, five ints, a fourth string,
        /// then the exposure int. SetCameraInfo takes the same ten values in the same order.
        /// </summary>
        [DispId(11)]
        public virtual extern int GetCameraInfo([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.BStr)] out string bstrName, [Out(), MarshalAs(UnmanagedType.BStr)] out string bstrScanRate, [Out(), MarshalAs(UnmanagedType.BStr)] out string bstrScanDensity, out int pnLowThreshold, out int pnHighThreshold, out int pnWidthThreshold, out int pnFrameMode, out int pbScannerOn, [Out(), MarshalAs(UnmanagedType.BStr)] out string ImageAlgorithm, out int pnExposure);
        
        [DispId(12)]
        public virtual extern int GetCertificationDate([In()] int lHandle, out int lDate);
        
        /// <summary>
        /// The result is the int return itself, not an out parameter. GetNumberOfJoints,
        /// GetUsbConnectionStatus and IsRail follow the same pattern.
        /// </summary>
        [DispId(13)]
        public virtual extern int GetErrorStatus([In()] int lHandle);
        
        /// <summary>
        /// Returns two ints from one call, so the product id and firmware version describe the same
        /// read.
        /// </summary>
        [DispId(14)]
        public virtual extern int GetFirmwareVersion([In()] int lHandle, out int nProductId, out int nFirmwareVersion);
        
        [DispId(15)]
        public virtual extern int GetMachineMode([In()] int lHandle, out int nMode);
        
        [DispId(16)]
        public virtual extern int GetMaxEnumerateIndex();
        
        /// <summary>
        /// SetMaxEventUpdatesPerSecond writes this value and also reports the old one through its
        /// own out parameter.
        /// </summary>
        [DispId(17)]
        public virtual extern int GetMaxEventUpdatesPerSecond([In()] int lHandle, out int lMaxUpdates);
        
        /// <summary>
        /// The three values come back in the order that SetMouseParameters takes them.
        /// </summary>
        [DispId(18)]
        public virtual extern int GetMouseParameters([In()] int lHandle, out int lSensitivity, out int nFlipAxis, out int nBackButtonMode);
        
        [DispId(19)]
        public virtual extern int GetNumberOfDevices(out int nDevices);
        
        [DispId(20)]
        public virtual extern int GetNumberOfJoints([In()] int lHandle);
        
        /// <summary>
        /// Returns thirteen values after the handle, in the same order that SetProbe accepts them.
        /// The ProbeType enum is marshaled as its underlying integer.
        /// </summary>
        [DispId(21)]
        public virtual extern int GetProbe([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.BStr)] out string bstrName, out double lfX, out double lfY, out double lfZ, out double lfDiameter, out double lf2SigmaError, out double lfMaxError, out int lDebounce, out ProbeType eProbeType, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate, out double dMinimumAssertTime);
        
        [DispId(22)]
        public virtual extern int GetProbeTemperatureSensorValue([In()] int lHandle, out double lfTemperature);
        
        /// <summary>
        /// Returns ten values. SetRailInfo takes the same ten in the same order, so a value read
        /// here can be written back positionally.
        /// </summary>
        [DispId(23)]
        public virtual extern int GetRailInfo([In()] int lHandle, out double dI, out double dJ, out double dK, out double dTapeScale, out double d2Sigma, out double dMaxError, out int StartMark, out int EndMark, out double dTemperature, out int lCalDate);
        
        [DispId(24)]
        public virtual extern int GetRangeFinderEnabled([In()] int lHandle, out int pbEnabled);
        
        /// <summary>
        /// The index is passed straight through, because extern methods do no managed range check.
        /// </summary>
        [DispId(25)]
        public virtual extern int GetRawTemperature([In()] int lHandle, [In()] int nIndex, out double lfTemperature);
        
        [DispId(26)]
        public virtual extern int GetStressStopsEnable([In()] int lHandle, out int bEnable);
        
        /// <summary>
        /// The getter has no counterpart to the bSaveSetting argument that SetStressStopsMultiplier
        /// takes.
        /// </summary>
        [DispId(27)]
        public virtual extern int GetStressStopsMultiplier([In()] int lHandle, out double lfMultiplier);
        
        [DispId(28)]
        public virtual extern int GetSerialNumber([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        
        /// <summary>
        /// Takes no handle and returns void. The serial numbers arrive as a single VARIANT in an
        /// object, so the caller must check its runtime type before casting.
        /// </summary>
        [DispId(29)]
        public virtual extern void GetSerialNumbers([Out(), MarshalAs(UnmanagedType.Struct)] out object pSNs);

        [DispId(30)]
        public virtual extern int GetUnitScale([In()] int lHandle, out double lfUnitScale);
        
        [DispId(31)]
        public virtual extern int GetUsbConnectionStatus([In()] int lHandle);
        
        [DispId(32)]
        public virtual extern int IsRail([In()] int lHandle);
        
        /// <summary>
        /// The serial number goes in as a BSTR that the marshaler allocates for the call.
        /// OpenFirstDetected needs no argument at all.
        /// </summary>
        [DispId(33)]
        public virtual extern int Open([In(), MarshalAs(UnmanagedType.BStr)] string bstrSerialNumber);
        
        [DispId(34)]
        public virtual extern int OpenFirstDetected();
        
        /// <summary>
        /// Has nineteen out parameters: six coordinates, seven values E1 to E7, temperature, time
        /// stamp, and four int status fields. ReadDeviceEx returns the same nineteen after three
        /// extra VARIANT arrays.
        /// </summary>
        [DispId(35)]
        public virtual extern int ReadDevice([In()] int lHandle, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lfE1, out double lfE2, out double lfE3, out double lfE4, out double lfE5, out double lfE6, out double lfE7, out double lfTemperature, out int lTimeStamp, out int nEndStops, out int nButtons, out int nErrors, out int nWaiting);
        
        [DispId(36)]
        public virtual extern int SaveProbe([In()] int lHandle);
        
        /// <summary>
        /// The argument order must match GetCameraInfo. The three string arguments and
        /// ImageAlgorithm are all BSTRs, so swapping two of them still compiles.
        /// </summary>
        [DispId(37)]
        public virtual extern int SetCameraInfo([In()] int lHandle, [In(), MarshalAs(UnmanagedType.BStr)] string bstrName, [In(), MarshalAs(UnmanagedType.BStr)] string bstrScanRate, [In(), MarshalAs(UnmanagedType.BStr)] string bstrScanDensity, [In()] int nLowThreshold, [In()] int nHighThreshold, [In()] int nWidthThreshold, [In()] int nFrameMode, [In()] int bScannerOn, [In(), MarshalAs(UnmanagedType.BStr)] string ImageAlgorithm, [In()] int nExposure);
        
        [DispId(38)]
        public virtual extern int SetHandleOfDeviceAboutToBeAdvised([In()] int lHandle);
        
        [DispId(39)]
        public virtual extern int SetMachineMode([In()] int lHandle, [In()] int nMode);
        
        /// <summary>
        /// The previous limit comes back through lPreviousMax in the same call, so a caller can
        /// restore it later without a separate GetMaxEventUpdatesPerSecond call.
        /// </summary>
        [DispId(40)]
        public virtual extern int SetMaxEventUpdatesPerSecond([In()] int lHandle, [In()] int lMaxUpdates, out int lPreviousMax);
        
        [DispId(41)]
        public virtual extern int SetMouseParameters([In()] int lHandle, [In()] int lSensitivity, [In()] int nFlipAxis, [In()] int nBackButtonMode);
        
        /// <summary>
        /// Takes the thirteen values of GetProbe in the same order. The coordinates and error terms
        /// are all double, so a misordered argument compiles without complaint.
        /// </summary>
        [DispId(42)]
        public virtual extern int SetProbe([In()] int lHandle, [In(), MarshalAs(UnmanagedType.BStr)] string bstrName, [In()] double lfX, [In()] double lfY, [In()] double lfZ, [In()] double lfDiameter, [In()] double lf2SigmaError, [In()] double lfMaxError, [In()] int lDebounce, [In()] ProbeType eProbeType, [In()] double lfTemperature, [In()] double lfTempCoeff, [In()] int lCalibrationTimeDate, [In()] double dMinimumAssertTime);
        
        /// <summary>
        /// Mirrors GetRailInfo argument for argument. StartMark, EndMark and lCalDate are ints
        /// placed among doubles, so keep their positions.
        /// </summary>
        [DispId(43)]
        public virtual extern int SetRailInfo([In()] int lHandle, [In()] double dI, [In()] double dJ, [In()] double dK, [In()] double dTapeScale, [In()] double d2Sigma, [In()] double dMaxError, [In()] int StartMark, [In()] int EndMark, [In()] double dTemperature, [In()] int lCalDate);
        
        [DispId(44)]
        public virtual extern int SetRangeFinderEnabled([In()] int lHandle, [In()] int bEnabled);
        
        [DispId(45)]
        public virtual extern int SetStressStopsEnable([In()] int lHandle, [In()] int bEnable);
        
        /// <summary>
        /// bSaveSetting is an extra int flag that sits after the multiplier.
        /// </summary>
        [DispId(46)]
        public virtual extern int SetStressStopsMultiplier([In()] int lHandle, [In()] double lfMultiplier, [In()] int bSaveSetting);
        
        [DispId(47)]
        public virtual extern int SetUnitScale([In()] int lHandle, [In()] double lfUnitScale);
        
        /// <summary>
        /// TypeLibFunc(1088) combines FHidden (64) and FNonBrowsable (1024). Every member from
        /// DispId 100 through 134 carries it except 129 to 131.
        /// </summary>
        [DispId(100)]
        [TypeLibFunc(1088)]
        public virtual extern void CheckLookUpTable([In()] int lMask);
        
        [DispId(101)]
        [TypeLibFunc(1088)]
        public virtual extern int ClearNodeStatus([In()] int lHandle, [In()] int nNode, out int lStatus);
        
        /// <summary>
        /// The input packet is passed by reference with In, and the result goes into a separate out
        /// packet. ReadRawDevice produces the same PositionPacket type.
        /// </summary>
        [DispId(102)]
        [TypeLibFunc(1088)]
        public virtual extern int ComputePositionFromOriginalPacket([In()] int lHandle, [In()] int bApplyCorrections, [In()] ref PositionPacket theInRawData, out PositionPacket theOutRawData);
        
        [DispId(103)]
        [TypeLibFunc(1088)]
        public virtual extern int DebugFunc([In()] int lDeviceHandle, [In()] int nFuncIndex, [In()] int nFuncParam);
        
        [DispId(104)]
        [TypeLibFunc(1088)]
        public virtual extern int EnableEncoderCountReset([In()] int lHandle, [In()] int nNode);
        
        [DispId(105)]
        [TypeLibFunc(1088)]
        public virtual extern int EnableRawEventAngles([In()] int lHandle, [In()] int bEnable);
        
        /// <summary>
        /// Takes no handle. The FindCircleArray is passed by reference as input, and six doubles
        /// come back.
        /// </summary>
        [DispId(106)]
        [TypeLibFunc(1088)]
        public virtual extern int FindCircle([In()] ref FindCircleArray theData, out double lfP, out double lfA, out double lfCa, out double lfCb, out double lfR, out double lf2Sig);
        
        [DispId(107)]
        [TypeLibFunc(1088)]
        public virtual extern int FlashEraseSector([In()] int lHandle, [In()] int nSector);
        
        /// <summary>
        /// bBrowse is an int flag next to the BSTR file name. WriteFlashFileNode adds a node index
        /// before the same two arguments.
        /// </summary>
        [DispId(108)]
        [TypeLibFunc(1088)]
        public virtual extern int FlashWriteFile([In()] int lHandle, [In(), MarshalAs(UnmanagedType.BStr)] string sFileName, [In()] int bBrowse);
        
        [DispId(109)]
        [TypeLibFunc(1088)]
        public virtual extern int Get485DeviceActive([In()] int lHandle, out int lActive);
        
        [DispId(110)]
        [TypeLibFunc(1088)]
        public virtual extern int GetArmCalibration([In()] int lHandle, out double lfCalibrationSigma);
        
        [DispId(111)]
        [TypeLibFunc(1088)]
        public virtual extern int GetCurrentStatus([In()] int lHandle);
        
        [DispId(112)]
        [TypeLibFunc(1088)]
        public virtual extern int GetEncoderSerialNumber([In()] int lHandle, [In()] int nEncoderIndex, [Out(), MarshalAs(UnmanagedType.BStr)] out string sSerialNumber);
        
        [DispId(113)]
        [TypeLibFunc(1088)]
        public virtual extern int GetNodeStatus([In()] int lHandle, [In()] int nNode, out int lStatus);
        
        /// <summary>
        /// The id is an unsigned 16-bit value in the range 0 to 65535, as in GetVendorId.
        /// GetRevisionId returns a signed int instead.
        /// </summary>
        [DispId(114)]
        [TypeLibFunc(1088)]
        public virtual extern int GetProductId([In()] int lHandle, out ushort uId);
        
        [DispId(115)]
        [TypeLibFunc(1088)]
        public virtual extern int GetRevisionId([In()] int lHandle, out int uRevision);
        
        /// <summary>
        /// Returns the status as a TransferCaseStatus struct. bForceUpdate and nIndex are plain
        /// ints.
        /// </summary>
        [DispId(116)]
        [TypeLibFunc(1088)]
        public virtual extern int GetTransferCaseStatus([In()] int lHandle, [In()] int bForceUpdate, [In()] int nIndex, out TransferCaseStatus ptrStatus);
        
        [DispId(117)]
        [TypeLibFunc(1088)]
        public virtual extern int GetVendorId([In()] int lHandle, out ushort uId);
        
        [DispId(118)]
        [TypeLibFunc(1088)]
        public virtual extern void HaveLoaderStay([In()] int lHandle);
        
        /// <summary>
        /// Returns void and takes no handle, so no status value is available from this call.
        /// </summary>
        [DispId(119)]
        [TypeLibFunc(1088)]
        public virtual extern void KillServer();
        
        [DispId(120)]
        [TypeLibFunc(1088)]
        public virtual extern int RebootDSP([In()] int lHandle);
        
        /// <summary>
        /// The buffer comes back as a VARIANT, and the address and size parameters come after that
        /// out parameter. Positional calls must follow this order.
        /// </summary>
        [DispId(121)]
        [TypeLibFunc(1088)]
        public virtual extern int ReadDspMemoryBytes([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.Struct)] out object sBuffer, [In()] int lAddress, [In()] int lSize);
        
        [DispId(122)]
        [TypeLibFunc(1088)]
        public virtual extern int ReadDspMemorySingleWord([In()] int lHandle, [In()] int lAddress, out int lValue);
        
        /// <summary>
        /// Fills a PositionPacket that can be fed to ComputePositionFromOriginalPacket as its
        /// input.
        /// </summary>
        [DispId(123)]
        [TypeLibFunc(1088)]
        public virtual extern int ReadRawDevice([In()] int lHandle, out PositionPacket theRawData);
        
        [DispId(124)]
        [TypeLibFunc(1088)]
        public virtual extern int ResetNodeReference([In()] int lHandle, [In()] int nNode);
        
        [DispId(125)]
        [TypeLibFunc(1088)]
        public virtual extern int Set485DeviceActive([In()] int lHandle, [In()] int lActive);
        
        [DispId(126)]
        [TypeLibFunc(1088)]
        public virtual extern int SetHandleLed([In()] int lHandle, [In()] int nSet);
        
        [DispId(127)]
        [TypeLibFunc(1088)]
        public virtual extern int StartLoader([In()] int lHandle);
        
        [DispId(128)]
        [TypeLibFunc(1088)]
        public virtual extern int StartSerind([In()] int lHandle);
        
        /// <summary>
        /// The return value is a VARIANT surfaced as object, so callers must cast it.
        /// GetAvailableScanDensities and GetAvailableImageProcessingAlgorithms have the same shape.
        /// </summary>
        [DispId(129)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAvailableScanRates([In()] int lHandle);
        
        [DispId(130)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAvailableScanDensities([In()] int lHandle);
        
        [DispId(131)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAvailableImageProcessingAlgorithms([In()] int lHandle);
        
        /// <summary>
        /// The three values match the argument order of SetAuxiliaryProbe.
        /// </summary>
        [DispId(132)]
        [TypeLibFunc(1088)]
        public virtual extern int GetAuxiliaryProbe([In()] int lHandle, out int bEnable, out int lDebounce, out double dMinimumAssertTime);
        
        [DispId(133)]
        [TypeLibFunc(1088)]
        public virtual extern int SetAuxiliaryProbe([In()] int lHandle, [In()] int bEnable, [In()] int lDebounce, [In()] double dMinimumAssertTime);
        
        [DispId(134)]
        [TypeLibFunc(1088)]
        public virtual extern int WriteFlashFileNode([In()] int lHandle, [In()] int nNode, [In(), MarshalAs(UnmanagedType.BStr)] string sFileName, [In()] int bBrowse);
        
        /// <summary>
        /// The Parameters object is marshaled to a VARIANT according to its runtime type, and the
        /// response comes back as another VARIANT. GetStructuredParameter uses the same pattern
        /// without lP and lR.
        /// </summary>
        [DispId(135)]
        public virtual extern int PollRemoteData([In()] int lHandle, [In(), MarshalAs(UnmanagedType.Struct)] object Parameters, [In()] int lP, [In()] int lR, [Out(), MarshalAs(UnmanagedType.Struct)] out object pResponse);
        
        [DispId(136)]
        public virtual extern int GetStructuredParameter([In()] int lHandle, [In(), MarshalAs(UnmanagedType.Struct)] object Parameters, [Out(), MarshalAs(UnmanagedType.Struct)] out object pResponse);
        
        /// <summary>
        /// Returns three VARIANT arrays first, then the same nineteen scalars as ReadDevice in the
        /// same order.
        /// </summary>
        [DispId(137)]
        public virtual extern int ReadDeviceEx([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.Struct)] out object varXs, [Out(), MarshalAs(UnmanagedType.Struct)] out object varYs, [Out(), MarshalAs(UnmanagedType.Struct)] out object varZs, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lfE1, out double lfE2, out double lfE3, out double lfE4, out double lfE5, out double lfE6, out double lfE7, out double lfTemperature, out int lTimeStamp, out int nEndStops, out int nButtons, out int nErrors, out int nWaiting);
        
        /// <summary>
        /// Returns void and delivers both results as VARIANTs in objects.
        /// </summary>
        [DispId(138)]
        public virtual extern void ReadCGs([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.Struct)] out object varCGs, [Out(), MarshalAs(UnmanagedType.Struct)] out object varCols);
        
        /// <summary>
        /// ReadCompressedImage has the identical signature. Both report the row and column counts
        /// through separate out ints beside the image VARIANT.
        /// </summary>
        [DispId(139)]
        public virtual extern void ReadImage([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.Struct)] out object ImageData, out int nRows, out int nColumns);
        
        [DispId(140)]
        public virtual extern void ReadCompressedImage([In()] int lHandle, [Out(), MarshalAs(UnmanagedType.Struct)] out object ImageData, out int nRows, out int nColumns);
        
        [DispId(141)]
        public virtual extern int GetCameraAccuracySpec([In()] int lHandle, out double pdAccuracy);
        
        /// <summary>
        /// Fills a LaserLineScannerSystemInfo struct in one call.
        /// </summary>
        [DispId(142)]
        public virtual extern int GetCameraSystemInfo([In()] int lHandle, out LaserLineScannerSystemInfo theCameraInfo);
        
        [DispId(143)]
        public virtual extern int GetLineScannerEnabled([In()] int lHandle, out int bEnabled);
        
        [DispId(144)]
        public virtual extern int SetLineScannerEnabled([In()] int lHandle, [In()] int bEnabled);
        
        /// <summary>
        /// Returns eleven values that SetLineScannerTransformation accepts in the same order.
        /// </summary>
        [DispId(145)]
        public virtual extern int GetLineScannerTransformation([In()] int lHandle, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lf2SigmaError, out double lfMaxError, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate);
        
        [DispId(146)]
        public virtual extern int SetLineScannerTransformation([In()] int lHandle, [In()] double lfX, [In()] double lfY, [In()] double lfZ, [In()] double lfA, [In()] double lfB, [In()] double lfC, [In()] double lf2SigmaError, [In()] double lfMaxError, [In()] double lfTemperature, [In()] double lfTempCoeff, [In()] int lCalibrationTimeDate);
        
        /// <summary>
        /// The result is the int return itself.
        /// </summary>
        [DispId(147)]
        public virtual extern int IsAuxMinAssertTimeFeatureAvailable([In()] int lHandle);
        
        /// <summary>
        /// TypeLibFunc(64) is FHidden alone, so unlike the 1088 members this one is not also marked
        /// non-browsable. SetUsbBufferDepth carries the same flag.
        /// </summary>
        [DispId(148)]
        [TypeLibFunc(64)]
        public virtual extern int GetUsbBufferDepth([In()] int lHandle);
        
        [DispId(149)]
        [TypeLibFunc(64)]
        public virtual extern int SetUsbBufferDepth([In()] int lHandle, [In()] int lBufferDepth);
    }
}
