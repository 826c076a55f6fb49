namespace MiroRio
{
    /// <summary>
    /// Class VELNONORConnectPoint3Class.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(2)]
    [global::System.Runtime.InteropServices.GuidAttribute("B84639AC-AC69-4573-ABC0-2DAAA7678CE8")]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute((short)0)]
    [global::System.Runtime.InteropServices.ComSourceInterfacesAttribute("MiroRio._IFAROConnectPointEvents3\0\0")]
    public class VELNONORConnectPoint3Class :
        global::MiroRio.IFAROConnectPoint3,
        global::MiroRio.VELNONORConnectPoint3,
        global::MiroRio._IFAROConnectPointEvents3_Event
    {
        
        /// <summary>
        /// The Open method.
        /// </summary>
        /// <param name="bstrSerialNumber">[I] Serial Number or empty string to connect to first.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern int Open([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrSerialNumber);
        
        /// <summary>
        /// The Close method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern int Close([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetErrorStatus method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>S_FALSE = no error.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern int GetErrorStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The ReadDevice method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfX">[O] Returns X coordinate of the stylus tip in inches.</param>
        /// <param name="lfY">[O] Returns Y coordinate of the stylus tip in inches.</param>
        /// <param name="lfZ">[O] Returns Z coordinate of the stylus tip in inches.</param>
        /// <param name="lfA">[O] Returns angle about the Z axis in degrees [-180, +180].</param>
        /// <param name="lfB">[O] Returns tilt angle toward the Euler Y axis in degrees.</param>
        /// <param name="lfC">[O] Returns angle about the Euler Z axis in degrees [-180, +180].</param>
        /// <param name="lfE1">[O] Angle of Encoder No. 1</param>
        /// <param name="lfE2">[O] Angle of Encoder No. 2</param>
        /// <param name="lfE3">[O] Angle of Encoder No. 3</param>
        /// <param name="lfE4">[O] Angle of Encoder No. 4</param>
        /// <param name="lfE5">[O] Angle of Encoder No. 5</param>
        /// <param name="lfE6">[O] Angle of Encoder No. 6</param>
        /// <param name="lfE7">[O] Angle of Encoder No. 7</param>
        /// <param name="lfTemperature">[O] Returns a temperature (Celsius) linearly estimated from a calibration.</param>
        /// <param name="lTimeStamp">[O] Returns milliseconds since Measurement arm has been turned on.</param>
        /// <param name="nEndStops">[O] Returns data from position sensor in endstop: bit1=x, bit2=y,  bit3=z.</param>
        /// <param name="nButtons">[O] Returns data from buttons on the handle: Bit 0=Button 1 Bit 1=Button 2.</param>
        /// <param name="nErrors">[O] Returns bit map of set errors: Bit 0=checksum Bit 1=overflow Bit 2=equal counts Bit 3=Rod length error.</param>
        /// <param name="nWaiting">[O] Returns where 1= there are new data otherwise 0.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern int ReadDevice([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfX, out double lfY, out double lfZ, out double lfA, out double lfB, out double lfC, out double lfE1, out double lfE2, out double lfE3, out double lfE4, out double lfE5, out double lfE6, out double lfE7, out double lfTemperature, out int lTimeStamp, out int nEndStops, out int nButtons, out int nErrors, out int nWaiting);
        
        /// <summary>
        /// The GetSerialNumber method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="sSerialNumber">[O] Returned device's serial number.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern int GetSerialNumber([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string sSerialNumber);
        
        /// <summary>
        /// The EnableReferenceDlg method. Turns on/off reference dialog window.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] 1 = enable dialog boxes 0 = Disable message boxes.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern int EnableReferenceDlg([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The EnableMouseMove method. Turns on/off mouse movement.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] 1 = enable mouse emulation 0 = Disable mouse emulation.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern int EnableMouseMove([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The EnableErrorDlg method. Turns on/off error dialog window.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] 1 = enable dialog boxes 0 = Disable message boxes.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern int EnableErrorDlg([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The GetUsbConnectionStatus method (S_OK/S_FALSE).
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern int GetUsbConnectionStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetNumberOfDevices method.
        /// </summary>
        /// <param name="nDevices">[O] Returned number of VELNONOR Measurement arm devices connected via USB currently.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern int GetNumberOfDevices(out int nDevices);
        
        /// <summary>
        /// The OpenFirstDetected method.
        /// </summary>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(11)]
        public virtual extern int OpenFirstDetected();
        
        /// <summary>
        /// The Enumerate method.
        /// </summary>
        /// <param name="nIndex">[I] Used to enumerate over connected device names.  0 = the first found device and so on.  The upper limit for this index is retrieved via GetMaxEnumerateIndex().  Enumeration of devices should be treated as a read-only operation so as to avoid inadvertantly grabbing a handle to an open device.  Enumeration involves opening and then closing a device each time Enumerate is called and shouldn&apos;t be called frequently.</param>
        /// <param name="bstrName">[O] The name of the device at the specified enumerate index.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual extern int Enumerate([global::System.Runtime.InteropServices.InAttribute()] int nIndex, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrName);
        
        /// <summary>
        /// The SetHandleOfDeviceAboutToBeAdvised method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispId(13)]
        public virtual extern int SetHandleOfDeviceAboutToBeAdvised([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetProbeByName method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bstrName">[I] Name of the probe.</param>
        /// <param name="lfX">[O] X value of the center of the probe.</param>
        /// <param name="lfY">[O] Y value of the center of the probe.</param>
        /// <param name="lfZ">[O] Z value of the center of the probe.</param>
        /// <param name="lfDiameter">[O] Diameter of probe tip.</param>
        /// <param name="lf2SigmaError">[O] ?</param>
        /// <param name="lfMaxError">[O] ?</param>
        /// <param name="lDebounce">[O] ?</param>
        /// <param name="lAuxiliary">[O] 1 if the probe is an auxiliary probe, otherwise 0.</param>
        /// <param name="lfTemperature">[O] The probe&apos;s calibration temperature.</param>
        /// <param name="lfTempCoeff">[O] Probe&apos;s temperature coefficient.</param>
        /// <param name="lCalibrationTimeDate">[O] Time and Date that probe was calibrated stored as UTC seconds from Jan 1, 1970.</param>
        /// <param name="nIndex">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern int GetProbeByName([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, out double lfX, out double lfY, out double lfZ, out double lfDiameter, out double lf2SigmaError, out double lfMaxError, out int lDebounce, out int lAuxiliary, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate, out int nIndex);
        
        /// <summary>
        /// The GetProbeByIndex method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nIndex">[I] Probe index.</param>
        /// <param name="bstrName">[O] Probe&apos;s name.</param>
        /// <param name="lfX">[O] ?</param>
        /// <param name="lfY">[O] ?</param>
        /// <param name="lfZ">[O] ?</param>
        /// <param name="lfDiameter">[O] ?</param>
        /// <param name="lf2SigmaError">[O] ?</param>
        /// <param name="lfMaxError">[O] ?</param>
        /// <param name="lDebounce">[O] ?</param>
        /// <param name="lAuxiliary">[O] ?</param>
        /// <param name="lfTemperature">[O] ?</param>
        /// <param name="lfTempCoeff">[O] ?</param>
        /// <param name="lCalibrationTimeDate">[O] Time and Date that probe was calibrated stored as UTC seconds from Jan 1, 1970.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual extern int GetProbeByIndex([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string bstrName, out double lfX, out double lfY, out double lfZ, out double lfDiameter, out double lf2SigmaError, out double lfMaxError, out int lDebounce, out int lAuxiliary, out double lfTemperature, out double lfTempCoeff, out int lCalibrationTimeDate);
        
        /// <summary>
        /// The GetMaxProbeIndex method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern int GetMaxProbeIndex([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetMaxEnumerateIndex method.
        /// </summary>
        /// <returns>Returns maximum device index supported for enumeration.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual extern int GetMaxEnumerateIndex();
        
        /// <summary>
        /// The EnableProbe method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] <c>true</c> to enable, <c>false</c> to disable.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual extern int EnableProbe([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The SetUnitScale method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfUnitScale">[I] Unit Scale.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(19)]
        public virtual extern int SetUnitScale([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] double lfUnitScale);
        
        /// <summary>
        /// The SetAuxiliaryProbe method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nIndex">[I] Auxiliary index.</param>
        /// <param name="bEnable">[I] <c>true</c> to enable, <c>false</c> to disable.</param>
        /// <param name="lDebounce">[I] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(20)]
        public virtual extern int SetAuxiliaryProbe([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, [global::System.Runtime.InteropServices.InAttribute()] int bEnable, [global::System.Runtime.InteropServices.InAttribute()] int lDebounce);
        
        /// <summary>
        /// The GetUnitScale method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfUnitScale">[O] Unit Scale.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual extern int GetUnitScale([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfUnitScale);
        
        /// <summary>
        /// The SetMaxEventUpdatesPerSecond method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lMaxUpdates">[I] Maximum events per second.</param>
        /// <param name="lPreviousMax">[O] Returns the previous maximum number of events per second.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(22)]
        public virtual extern int SetMaxEventUpdatesPerSecond([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int lMaxUpdates, out int lPreviousMax);
        
        /// <summary>
        /// The GetMaxEventUpdatesPerSecond method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lMaxUpdates">[O] Maximum events per second.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual extern int GetMaxEventUpdatesPerSecond([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int lMaxUpdates);
        
        /// <summary>
        /// The GetFirmwareVersion method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nProductId">[O] Returns the handle&apos;s DSP&apos;s product ID.</param>
        /// <param name="nFirmwareVersion">[O] Returns the handle&apos;s firmware version.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual extern int GetFirmwareVersion([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int nProductId, out int nFirmwareVersion);
        
        /// <summary>
        /// The GetCalibrationDate method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lDate">[O] Returns measurement arm calibration date (UTC).</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual extern int GetCalibrationDate([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int lDate);
        
        /// <summary>
        /// The GetMachineMode method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nMode">[O] Returns mode index (0 = Measurement Mode).</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(26)]
        public virtual extern int GetMachineMode([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int nMode);
        
        /// <summary>
        /// The SetMouseParameters method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lSensitivity">[I] Set mouse speed.</param>
        /// <param name="nFlipAxis">[I] 0 = Up = Y+ , Right = X-, 1 = Up = X-, Right = Y-.</param>
        /// <param name="nBackButtonMode">[I] 0 = toggles Refrence Window and 1 = back button click.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual extern int SetMouseParameters([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int lSensitivity, [global::System.Runtime.InteropServices.InAttribute()] int nFlipAxis, [global::System.Runtime.InteropServices.InAttribute()] int nBackButtonMode);
        
        /// <summary>
        /// The GetMouseParameters method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lSensitivity">[O] Gets mouse speed.</param>
        /// <param name="nFlipAxis">[O] 0 = Up = Y+ , Right = X-, 1 = Up = X-, Right = Y-.</param>
        /// <param name="nBackButtonMode">[O] 0 = toggles Refrence Window and 1 = back button click.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual extern int GetMouseParameters([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int lSensitivity, out int nFlipAxis, out int nBackButtonMode);
        
        /// <summary>
        /// The SetMachineMode method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nMode">[I] Mode index (0 = Measurement Mode).</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual extern int SetMachineMode([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nMode);
        
        /// <summary>
        /// The SetProbeByIndex method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nIndex">[I] Probe index.</param>
        /// <param name="bstrName">[I] ?</param>
        /// <param name="lfX">[I] ?</param>
        /// <param name="lfY">[I] ?</param>
        /// <param name="lfZ">[I] ?</param>
        /// <param name="lfDiameter">[I] ?</param>
        /// <param name="lf2SigmaError">[I] ?</param>
        /// <param name="lfMaxError">[I] ?</param>
        /// <param name="lDebounce">[I] ?</param>
        /// <param name="lAuxiliary">[I] ?</param>
        /// <param name="lfTemperature">[I] ?</param>
        /// <param name="lfTempCoeff">[I] ?</param>
        /// <param name="lCalibrationTimeDate">[I] Time and Date that probe was calibrated stored as UTC seconds from Jan 1, 1970.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(30)]
        public virtual extern int SetProbeByIndex([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string bstrName, [global::System.Runtime.InteropServices.InAttribute()] double lfX, [global::System.Runtime.InteropServices.InAttribute()] double lfY, [global::System.Runtime.InteropServices.InAttribute()] double lfZ, [global::System.Runtime.InteropServices.InAttribute()] double lfDiameter, [global::System.Runtime.InteropServices.InAttribute()] double lf2SigmaError, [global::System.Runtime.InteropServices.InAttribute()] double lfMaxError, [global::System.Runtime.InteropServices.InAttribute()] int lDebounce, [global::System.Runtime.InteropServices.InAttribute()] int lAuxiliary, [global::System.Runtime.InteropServices.InAttribute()] double lfTemperature, [global::System.Runtime.InteropServices.InAttribute()] double lfTempCoeff, [global::System.Runtime.InteropServices.InAttribute()] int lCalibrationTimeDate);
        
        /// <summary>
        /// The SetCurrentProbeByIndex method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nProbeIndex">[I] Probe index.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual extern int SetCurrentProbeByIndex([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nProbeIndex);
        
        /// <summary>
        /// The GetCurrentProbeIndex method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nCurrentProbeIndex">[O] Current Probe&apos;s index.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(32)]
        public virtual extern int GetCurrentProbeIndex([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int nCurrentProbeIndex);
        
        /// <summary>
        /// The GetAuxiliaryProbe method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nIndex">[I] Auxiliary index.</param>
        /// <param name="bEnable">[O] Is this probe enabled.</param>
        /// <param name="lDebounce">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(33)]
        public virtual extern int GetAuxiliaryProbe([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, out int bEnable, out int lDebounce);
        
        /// <summary>
        /// The GetNumberOfJoints method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is the number of encoder joints.
        /// Otherwise it returns an HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(34)]
        public virtual extern int GetNumberOfJoints([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetBatteryVoltage method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfVoltage">[O] Battery Voltage.</param>
        /// <param name="lfCurrent">[O] Battery Current.</param>
        /// <param name="lfPercentRemaining">[O] Battery Remaining.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(35)]
        public virtual extern int GetBatteryVoltage([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfVoltage, out double lfCurrent, out double lfPercentRemaining);
        
        /// <summary>
        /// The GetRawTemperature method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nIndex">[I] ?</param>
        /// <param name="lfTemperature">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual extern int GetRawTemperature([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, out double lfTemperature);
        
        /// <summary>
        /// The SetStressStopsEnable method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] <c>true</c> to enable, <c>false</c> to disable.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(37)]
        public virtual extern int SetStressStopsEnable([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The SetStressStopsMultiplier method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfMultiplier">[I] Stress Stops Multiplier.  Currently only the value 1.5 is supported.</param>
        /// <param name="bSaveSetting">[I] <c>true</c> to save the setting, <c>false</c> to not save the setting.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual extern int SetStressStopsMultiplier([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] double lfMultiplier, [global::System.Runtime.InteropServices.InAttribute()] int bSaveSetting);
        
        /// <summary>
        /// The GetStressStopsMultiplier method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfMultiplier">[O] Stress Stops Multiplier.  Currently only the value 1.5 is supported.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual extern int GetStressStopsMultiplier([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfMultiplier);
        
        /// <summary>
        /// The GetStressStopsEnable method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[O] Are stress stops enabled.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(40)]
        public virtual extern int GetStressStopsEnable([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int bEnable);
        
        /// <summary>
        /// The AreStressStopsAvailable method.
        /// </summary>
        /// <param name="lDevice">[I] Device index obtained from GetNumberOfDevices or OpenFirstDetected.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(41)]
        public virtual extern int AreStressStopsAvailable([global::System.Runtime.InteropServices.InAttribute()] int lDevice);
        
        /// <summary>
        /// The GetProbeTemperatureSensorValue method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfTemperature">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(42)]
        public virtual extern int GetProbeTemperatureSensorValue([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfTemperature);
        
        /// <summary>
        /// The GetCertificationDate method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lDate">[O] Returns measurement arm certification date (UTC) or zero if no certification, or -1 if the date is unknown.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual extern int GetCertificationDate([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int lDate);
        
        /// <summary>
        /// The GetAccuracySpec method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="pAccuracy">[O] Returns the maximum allowable RMS error as printed on the Calibration Certificate.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(44)]
        public virtual extern int GetAccuracySpec([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double pAccuracy);
        
        /// <summary>
        /// The GetCurrentStatus method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value DSP_STATUS_OK. Negative values indicate various error conditions from -1 to -8. Currently, It does not return a HRESULT.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(100)]
        public virtual extern int GetCurrentStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The FlashEraseSector method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nSector">[I] Index of the sector to erase. 1 through 7.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(101)]
        public virtual extern int FlashEraseSector([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nSector);
        
        /// <summary>
        /// The FlashWriteFile method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="sFileName">[I] Fully Qualified path and file name of the file to write.</param>
        /// <param name="bBrowse">[I] 1 = Show Dialog.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(102)]
        public virtual extern int FlashWriteFile([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sFileName, [global::System.Runtime.InteropServices.InAttribute()] int bBrowse);
        
        /// <summary>
        /// The StartLoader method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(103)]
        public virtual extern int StartLoader([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The RebootDSP method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(104)]
        public virtual extern int RebootDSP([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The ReadDspMemoryBytes method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="uBuffer">[O] Buffer to read into. Max 4096 bytes(1024 uints).</param>
        /// <param name="lAddress">[I] Dsp Address.</param>
        /// <param name="lSize">[I] Number of bytes to read.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(105)]
        public virtual extern int ReadDspMemoryBytes([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex=0, SizeConst=1024)] uint[] uBuffer, [global::System.Runtime.InteropServices.InAttribute()] int lAddress, [global::System.Runtime.InteropServices.InAttribute()] int lSize);
        
        /// <summary>
        /// The StartSerind method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(106)]
        public virtual extern int StartSerind([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetVendorId method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="uId">[O] USB Vendor ID.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(107)]
        public virtual extern int GetVendorId([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out ushort uId);
        
        /// <summary>
        /// The GetProductId method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="uId">[O] USB Product ID.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(108)]
        public virtual extern int GetProductId([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out ushort uId);
        
        /// <summary>
        /// The GetRevisionId method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="uRevision">[O] USB DSP Revision ID.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(109)]
        public virtual extern int GetRevisionId([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out ushort uRevision);
        
        /// <summary>
        /// The GetNodeStatus method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nNode">[I] Node index you want status for. Zero based.</param>
        /// <param name="lStatus">[O] High bit for errors, plus &apos;new data&apos; bit plus 20 bit tick count. Use FARONODE_BITS_* values to test bits. Test STATUS_GOT_ERROR to see if other error bits are valid or if the node is dead. Test STATUS_NEW_DATA to see if any data at all has been received. Bits other than the two mentioned above are uninitialised if no data has ever been returned.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(110)]
        public virtual extern int GetNodeStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nNode, out int lStatus);
        
        /// <summary>
        /// The ClearNodeStatus method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nNode">[I] Node index you want to clear error status for. Zero based.</param>
        /// <param name="lStatus">[O] High bit for errors, plus &apos;new data&apos; bit plus 20 bit tick count.  Test STATUS_GOT_ERROR to see if other error bits are valid or if the node is dead.  Bits other than the two mentioned above are uninitialised if no data has ever been returned.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(111)]
        public virtual extern int ClearNodeStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nNode, out int lStatus);
        
        /// <summary>
        /// The ReadDspMemorySingleWord method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lAddress">[I] Address in Dsp Memory.</param>
        /// <param name="lValue">[O] Value read from Dsp Address Location.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(112)]
        public virtual extern int ReadDspMemorySingleWord([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int lAddress, out int lValue);
        
        /// <summary>
        /// The ReadRawDevice method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="theRawData">[O] Returned PositionPacket3.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(113)]
        public virtual extern int ReadRawDevice([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out PositionPacket3 theRawData);
        
        /// <summary>
        /// The ResetNodeReference method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nNode">[I] Node Index you want to command to reset reference mark for.  Zero Based.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(114)]
        public virtual extern int ResetNodeReference([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nNode);
        
        /// <summary>
        /// The SetHandleLed method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nSet">[I] Set 1 to turn on, Set to 0 to turn off.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(115)]
        public virtual extern int SetHandleLed([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nSet);
        
        /// <summary>
        /// The Set485DeviceActive method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lActive">[I] Set to 1 for Open, Set to 0 for Closed.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(116)]
        public virtual extern int Set485DeviceActive([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int lActive);
        
        /// <summary>
        /// The Get485DeviceActive method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lActive">[O] Get 1 for Open, 0 for Closed.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(117)]
        public virtual extern int Get485DeviceActive([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out int lActive);
        
        /// <summary>
        /// The EnableEncoderCountReset method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nNode">[I] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(118)]
        public virtual extern int EnableEncoderCountReset([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nNode);
        
        /// <summary>
        /// The EnableRawEventAngles method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bEnable">[I] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(119)]
        public virtual extern int EnableRawEventAngles([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bEnable);
        
        /// <summary>
        /// The GetEncoderSerialNumber method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nEncoderIndex">[I] ?</param>
        /// <param name="sSerialNumber">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(120)]
        public virtual extern int GetEncoderSerialNumber([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int nEncoderIndex, [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string sSerialNumber);
        
        /// <summary>
        /// The ComputePositionFromOriginalPacket method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bApplyCorrections">[I] Set to true to get calibration corrections. Set to false to get raw position.</param>
        /// <param name="theInRawData">[I] PositionPacket3&apos;s raw comprising arm sensor readings.</param>
        /// <param name="theOutRawData">[O] Returned PositionPacket3 about device I/O info.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(121)]
        public virtual extern int ComputePositionFromOriginalPacket([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bApplyCorrections, [global::System.Runtime.InteropServices.InAttribute()] ref PositionPacket3 theInRawData, out PositionPacket3 theOutRawData);
        
        /// <summary>
        /// The GetTransferCaseStatus method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="bForceUpdate">[I] ?</param>
        /// <param name="nIndex">[I] ?</param>
        /// <param name="ptrStatus">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(122)]
        public virtual extern int GetTransferCaseStatus([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] int bForceUpdate, [global::System.Runtime.InteropServices.InAttribute()] int nIndex, out TransferCaseStatus ptrStatus);
        
        /// <summary>
        /// The KillServer method.
        /// </summary>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(123)]
        public virtual extern void KillServer();
        
        /// <summary>
        /// The HaveLoaderStay method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(124)]
        public virtual extern void HaveLoaderStay([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The DebugFunc method.
        /// </summary>
        /// <param name="lDeviceHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="nFuncIndex">[I] ?</param>
        /// <param name="nFuncParam">[I] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(125)]
        public virtual extern int DebugFunc([global::System.Runtime.InteropServices.InAttribute()] int lDeviceHandle, [global::System.Runtime.InteropServices.InAttribute()] int nFuncIndex, [global::System.Runtime.InteropServices.InAttribute()] int nFuncParam);
        
        /// <summary>
        /// The FindCircle method.
        /// </summary>
        /// <param name="theData">[I] ?</param>
        /// <param name="lfP">[O] ?</param>
        /// <param name="lfA">[O] ?</param>
        /// <param name="lfCa">[O] ?</param>
        /// <param name="lfCb">[O] ?</param>
        /// <param name="lfR">[O] ?</param>
        /// <param name="lf2Sig">[O] ?</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(126)]
        public virtual extern int FindCircle([global::System.Runtime.InteropServices.InAttribute()] ref FindCircleArray theData, out double lfP, out double lfA, out double lfCa, out double lfCb, out double lfR, out double lf2Sig);
        
        /// <summary>
        /// The GetArmCalibration method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="lfCalibrationSigma">[O] 2-sigma value.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(127)]
        public virtual extern int GetArmCalibration([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double lfCalibrationSigma);
        
        /// <summary>
        /// The CheckLookUpTable method.
        /// </summary>
        /// <param name="lMask">[I] ?</param>
        /// <remarks>
        /// May raise an exception.
        /// </remarks>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(128)]
        public virtual extern void CheckLookUpTable([global::System.Runtime.InteropServices.InAttribute()] int lMask);
        
        /// <summary>
        /// The GetSerialNumbers method.
        /// </summary>
        /// <param name="pSNs">[O] Device Serial Numbers.</param>
        /// <remarks>
        /// May raise an exception.
        /// </remarks>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(45)]
        public virtual extern void GetSerialNumbers([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object pSNs);
        
        /// <summary>
        /// The IsRail method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <returns>If the method succeeds, the return value is S_OK if the device is a rail and S_FALSE if the device is not a rail. Otherwise, it returns an HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(46)]
        public virtual extern int IsRail([global::System.Runtime.InteropServices.InAttribute()] int lHandle);
        
        /// <summary>
        /// The GetRailInfo method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="dI">[O] X of IJK vector.</param>
        /// <param name="dJ">[O] Y of IJK vector.</param>
        /// <param name="dK">[O] Z of IJK vector.</param>
        /// <param name="dTapeScale">[O] Tape scale.</param>
        /// <param name="d2Sigma">[O] 2 sigma.</param>
        /// <param name="dMaxError">[O] Max error.</param>
        /// <param name="StartMark">[O] Start mark position.</param>
        /// <param name="EndMark">[O] End mark position.</param>
        /// <param name="dTemperature">[O] Temperature.</param>
        /// <param name="lCalDate">[O] Calibration Date.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(47)]
        public virtual extern int GetRailInfo([global::System.Runtime.InteropServices.InAttribute()] int lHandle, out double dI, out double dJ, out double dK, out double dTapeScale, out double d2Sigma, out double dMaxError, out int StartMark, out int EndMark, out double dTemperature, out int lCalDate);
        
        /// <summary>
        /// The SetRailInfo method.
        /// </summary>
        /// <param name="lHandle">[I] Handle for the specific device obtained from the Open method.</param>
        /// <param name="dI">[I] X of IJK vector.</param>
        /// <param name="dJ">[I] Y of IJK vector.</param>
        /// <param name="dK">[I] Z of IJK vector.</param>
        /// <param name="dTapeScale">[I] Tape scale.</param>
        /// <param name="d2Sigma">[I] 2 sigma.</param>
        /// <param name="dMaxError">[I] Max error.</param>
        /// <param name="StartMark">[I] Start mark position.</param>
        /// <param name="EndMark">[I] End mark position.</param>
        /// <param name="dTemperature">[I] Temperature.</param>
        /// <param name="lCalDate">[I] Calibration Date.</param>
        /// <returns>If the method succeeds, the return value is S_OK. Otherwise, it returns an
        /// HRESULT error code.</returns>

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(1088)]
        [global::System.Runtime.InteropServices.DispIdAttribute(48)]
        public virtual extern int SetRailInfo([global::System.Runtime.InteropServices.InAttribute()] int lHandle, [global::System.Runtime.InteropServices.InAttribute()] double dI, [global::System.Runtime.InteropServices.InAttribute()] double dJ, [global::System.Runtime.InteropServices.InAttribute()] double dK, [global::System.Runtime.InteropServices.InAttribute()] double dTapeScale, [global::System.Runtime.InteropServices.InAttribute()] double d2Sigma, [global::System.Runtime.InteropServices.InAttribute()] double dMaxError, [global::System.Runtime.InteropServices.InAttribute()] int StartMark, [global::System.Runtime.InteropServices.InAttribute()] int EndMark, [global::System.Runtime.InteropServices.InAttribute()] double dTemperature, [global::System.Runtime.InteropServices.InAttribute()] int lCalDate);
    }
}
