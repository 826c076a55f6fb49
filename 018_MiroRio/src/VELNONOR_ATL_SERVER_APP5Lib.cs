/*
 * Defines fixed-layout records, enumerations and an extended COM interface used to exchange
 * measurement data and device status with a native server. The structs fix field order and packing
 * with StructLayout so Marshal.PtrToStructure and similar calls can read them straight from
 * unmanaged memory, and every fixed-size array carries a SizeConst the native layout depends on.
 * The enums name integer codes for probe kinds and server messages, and the interface adds
 * per-device queries and switches, most of them addressed by an integer handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// With Pack = 8 the doubles start on 8-byte boundaries, so the marshalled size is 1928 bytes:
    /// two ints fill 0 to 8, 29 doubles run to 240, ints and the 16 status bytes to 480, the
    /// 128-byte buffer to 608 and the 1320-byte camera buffer to 1928.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct PositionPacket
    {
        public int nButtons;
        public int nEndStops;

        /// <summary>
        /// Arrays are null in a default value and are allocated with exactly SizeConst elements
        /// when read from unmanaged memory; copying the struct copies only the array references, so
        /// both copies share the same contents.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] lfXyzAbc;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public double[] lfAngles;

        public double lfTemperature;

        /// <summary>
        /// Eight raw temperatures here versus seven in PositionPacket3 shift every later field by 8
        /// bytes, so the two structs cannot read the same buffer interchangeably.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public double[] lfRawTemperatures;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public double[] lfStressStopDifference;

        public int lTimeStamp;
        public int lStressStops;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] lCounts;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] nFineA;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] nFineB;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] cBoardStatus;

        public int lAltTimeStamp;
        public int lExtTriggerCount;
        public int lConoProbeDistance;
        public int lConoProbeSignalToNoise;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] lCaptureSyncCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] cOriginalBuffer;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1320)]
        public byte[] cOriginalCameraBuffer;
    }

    /// <summary>
    /// Same leading fields as PositionPacket but with seven raw temperatures and nothing after
    /// cOriginalBuffer: 28 doubles end at 232, the ints and status bytes at 424 and the 128-byte
    /// buffer at 552, the marshalled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct PositionPacket3
    {
        public int nButtons;
        public int nEndStops;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] lfXyzAbc;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public double[] lfAngles;

        public double lfTemperature;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public double[] lfRawTemperatures;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public double[] lfStressStopDifference;

        public int lTimeStamp;
        public int lStressStops;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] lCounts;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] nFineA;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public int[] nFineB;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] cBoardStatus;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] cOriginalBuffer;
    }

    /// <summary>
    /// Pack = 4 caps alignment at 4 bytes; 16 signed bytes, two uints, five two-element arrays and
    /// two ints give 72 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TransferCaseStatus
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public sbyte[] sEncoderSerialNumbers;

        public uint uVersion;
        public uint uIndexCenterTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] nHighHighCenterTime;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] uReferenceStatus;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] uHighHighCount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] uLowLowCount;

        /// <summary>
        /// These flag-like fields are declared as int, so they occupy 4 bytes each and read back as
        /// raw integers, not bool.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public int[] bDoubleRefChecked;

        public int bHasAdCorrection;
        public int bHasFineParameters;
    }

    /// <summary>
    /// Ten ints with no padding make 40 bytes; every value comes back as a raw integer with no
    /// conversion, including lCalibrationDate.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct LaserLineScannerSystemInfo
    {
        public int lProgramId;
        public int lDeviceRevision;
        public int lFirmwareVersion;
        public int lSerialNumber;
        public int lHardwareRevision;
        public int lCameraRevision;
        public int lCalibrationDate;
        public int lAccuracySpec;
        public int lFlags;
        public int lMiscSettings;
    }

    /// <summary>
    /// Members take implicit values 0 to 3 in declaration order, so inserting or reordering names
    /// changes the integers they stand for.
    /// </summary>
    public enum ProbeType
    {
        HardProbe,
        TouchProbe,
        LineScanner,
        ConoProbe
    }

    public enum ServerMessageTypes
    {
        FSM_TYPE_INFORMATION,
        FSM_TYPE_ERROR_OR_EVENT
    }

    /// <summary>
    /// Values are combined with OR: the low four bits pick a button set (0 to 6), 0xF0 an icon,
    /// 0x100 and 0x200 the default button, and 0x08000000 is a separate bit; FSM_YESNO |
    /// FSM_ICONQUESTION | FSM_DEFBUTTON2 is 0x124. Button codes are not single bits, so mask with
    /// 0xF before comparing: HasFlag(FSM_OKCANCEL) is true for FSM_YESNOCANCEL because 3 &amp; 1 is
    /// 1. Without a Flags attribute, ToString of a combined value prints the number.
    /// </summary>
    public enum ServerMessageFlags
    {
        FSM_OK = 0x00000000,
        FSM_OKCANCEL = 0x00000001,
        FSM_ABORTRETRYIGNORE = 0x00000002,
        FSM_YESNOCANCEL = 0x00000003,
        FSM_YESNO = 0x00000004,
        FSM_RETRYCANCEL = 0x00000005,
        FSM_CANCELTRYCONTINUE = 0x00000006,
        FSM_ICONHAND = 0x00000010,
        FSM_ICONQUESTION = 0x00000020,
        FSM_ICONEXCLAMATION = 0x00000030,
        FSM_ICONASTERISK = 0x00000040,
        /// <summary>
        /// Several names share a value: FSM_ICONWARNING equals FSM_ICONEXCLAMATION, FSM_ICONERROR
        /// and FSM_ICONSTOP equal FSM_ICONHAND, FSM_ICONINFORMATION equals FSM_ICONASTERISK, and
        /// FSM_DEFBUTTON1 equals FSM_OK, so a switch can list only one of each pair and
        /// Enum.GetName may return either alias.
        /// </summary>
        FSM_ICONWARNING = 0x00000030,
        FSM_ICONERROR = 0x00000010,
        FSM_ICONINFORMATION = 0x00000040,
        FSM_ICONSTOP = 0x00000010,
        FSM_DEFBUTTON1 = 0x00000000,
        FSM_DEFBUTTON2 = 0x00000100,
        FSM_DEFBUTTON3 = 0x00000200,
        FSM_MSG_DISPLAYED = 0x08000000
    }

    /// <summary>
    /// Numbering starts at 1, so a default or zeroed value of this enum matches no named member.
    /// </summary>
    public enum ServerMessageReturnValues
    {
        FSM_IDOK = 1,
        FSM_IDCANCEL = 2,
        FSM_IDABORT = 3,
        FSM_IDRETRY = 4,
        FSM_IDIGNORE = 5,
        FSM_IDYES = 6,
        FSM_IDNO = 7
    }

    /// <summary>
    /// Dual like the other imported interfaces, so method order fixes vtable slots; every member
    /// but GetLineScannerDimensions takes the device handle first, and each bool result is the
    /// server's VARIANT_BOOL return, separate from failing HRESULTs, which throw COMException.
    /// </summary>
    [Guid("536EA0F4-38E9-4C45-9503-18325AD2DFC5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IFAROExtendedConnectPoint
    {
        /// <summary>
        /// The end-stop state comes back as a raw int bitfield, while arrayOverRotationCount is a
        /// VARIANT whose runtime type must be checked before casting.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCurrentEndStop(
            [In] int lHandle,
            out int endStopBitfield,
            [Out, MarshalAs(UnmanagedType.Struct)] out object arrayOverRotationCount,
            out bool bAtRest);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCurrentStress(
            [In] int lHandle,
            out int endStressBitfield,
            [Out, MarshalAs(UnmanagedType.Struct)] out object arrayStressValue);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetCurrentReference(
            [In] int lHandle,
            out int referenceBitfield);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetUseIProbes(
            [In] int lHandle);

        /// <summary>
        /// Unlike the other setters this returns nothing, so a rejected value can surface only as a
        /// COMException from a failing HRESULT.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetUseIProbes(
            [In] int lHandle,
            [In] [MarshalAs(UnmanagedType.VariantBool)] bool newVal);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetHandleOfDeviceAboutToBeAdvised(
            [In] int lHandle);

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsIProbeCapable(
            [In] int lHandle);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetIProbeStatus(
            [In] int lHandle,
            out int pStatus,
            out int pStatusFlags,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool bForceRefresh);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetBluetoothPin(
            [In] int lHandle,
            [MarshalAs(UnmanagedType.BStr)] out String bstrPin);

        /// <summary>
        /// The PIN is declared ref, so the caller must pass a string variable rather than a literal
        /// or expression.
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetBluetoothPin(
            [In] int lHandle,
            [In, MarshalAs(UnmanagedType.BStr)] ref String bstrPin);

        [DispId(11)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetBluetoothAddress(
            [In] int lHandle,
            [MarshalAs(UnmanagedType.BStr)] out String sAddress);

        [DispId(12)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IstBluetoothCapable(
            [In] int lHandle);

        [DispId(13)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetConnectionType(
            [In] int lHandle,
            out int lConnectionType);

        [DispId(14)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetDeviceRunTime(
            [In] int lHandle,
            [MarshalAs(UnmanagedType.BStr)] out String bstrRunTime,
            out int lCycleCount);

        [DispId(15)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetEnableIProbeStatusUI(
            [In] int lHandle);

        [DispId(16)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetEnableIProbeStatusUI(
            [In] int lHandle,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool newVal);

        [DispId(17)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetEnableRawUpdateEvent(
            [In] int lHandle);

        [DispId(18)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetEnableRawUpdateEvent(
            [In] int lHandle,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool newVal);

        [DispId(19)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetIProbeTemperature(
            [In] int lHandle,
            out double dTemperature,
            [In, MarshalAs(UnmanagedType.VariantBool)] bool bForceRefresh);

        [DispId(20)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetIProbeSerialNumber(
            [In] int lHandle,
            [In] int lIndex,
            [MarshalAs(UnmanagedType.BStr)] out String bstrSerialNumber);

        /// <summary>
        /// lResponse is a plain int, so a ServerMessageReturnValues member such as FSM_IDYES (6)
        /// needs an explicit cast to be passed.
        /// </summary>
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetOnServerMessageResponse(
            [In] int lHandle,
            [In] int lMessageResponseId,
            [In] int lResponse);

        [DispId(22)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetTimeStampResolution(
            [In] int lHandle,
            out double dResolution);

        /// <summary>
        /// The only member keyed by a revision id instead of a device handle; height and width come
        /// back as raw ints.
        /// </summary>
        [DispId(23)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetLineScannerDimensions(
            [In] int lRevisionId,
            out int lHeight,
            out int lWidth);
    }
}
