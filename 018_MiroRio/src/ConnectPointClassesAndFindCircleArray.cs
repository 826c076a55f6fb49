/*
 * Declares three COM coclasses and a fixed-layout struct that managed code uses to reach a device
 * server through COM interop. Each class is marked ComImport with a CLSID, so creating it with new
 * makes the runtime create the COM object. The runtime then forwards every extern member, none of
 * which has a managed body, to that object through the interfaces the class implements. Events
 * come through the _Event interfaces that ComSourceInterfaces names. FindCircleArray is a flat
 * block of a short count followed by 2000 shorts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
	/// <summary>
	/// ClassInterfaceType.None means no class interface is generated, so COM clients reach these
	/// members only through the listed interfaces. Every method except GetLineScannerDimensions
	/// takes an lHandle as its first argument, and most return a bool along with out values. Out
	/// object parameters marked UnmanagedType.Struct arrive as VARIANTs, so callers get boxed
	/// values and must check their type before casting.
	/// </summary>
	[ComImport]
	[Guid("E9A0CB27-0D5A-4BD8-AA87-DBCDB2BF27C5")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("MiroRio._IFAROExtendedConnectPointEvents\0\0")]
	public class VELNONORExtendedConnectPointClass : IFAROExtendedConnectPoint, VELNONORExtendedConnectPoint, _IFAROExtendedConnectPointEvents_Event
	{
		/// <summary>
		/// The end-stop bitfield and at-rest flag come back as plain values, but the over-rotation
		/// counts come back as a VARIANT object that the caller has to unpack.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern bool GetCurrentEndStop([In] int lHandle, out int endStopBitfield, [MarshalAs(UnmanagedType.Struct)] out object arrayOverRotationCount, out bool bAtRest);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern bool GetCurrentStress([In] int lHandle, out int endStressBitfield, [MarshalAs(UnmanagedType.Struct)] out object arrayStressValue);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern bool GetCurrentReference([In] int lHandle, out int referenceBitfield);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern bool GetUseIProbes([In] int lHandle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern void SetUseIProbes([In] int lHandle, [In] bool newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern bool SetHandleOfDeviceAboutToBeAdvised([In] int lHandle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern bool IsIProbeCapable([In] int lHandle);

		/// <summary>
		/// When bForceRefresh is true, the server is asked to refresh the status rather than hand
		/// back whatever it already holds; GetIProbeTemperature takes the same flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern bool GetIProbeStatus([In] int lHandle, out int pStatus, out int pStatusFlags, [In] bool bForceRefresh);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern bool GetBluetoothPin([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string bstrPin);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern bool SetBluetoothPin([In] int lHandle, [In][MarshalAs(UnmanagedType.BStr)] ref string bstrPin);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(11)]
		public virtual extern bool GetBluetoothAddress([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string sAddress);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern bool IstBluetoothCapable([In] int lHandle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern bool GetConnectionType([In] int lHandle, out int lConnectionType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern bool GetDeviceRunTime([In] int lHandle, [MarshalAs(UnmanagedType.BStr)] out string bstrRunTime, out int lCycleCount);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern bool GetEnableIProbeStatusUI([In] int lHandle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern bool SetEnableIProbeStatusUI([In] int lHandle, [In] bool newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(17)]
		public virtual extern bool GetEnableRawUpdateEvent([In] int lHandle);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern bool SetEnableRawUpdateEvent([In] int lHandle, [In] bool newVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern bool GetIProbeTemperature([In] int lHandle, out double dTemperature, [In] bool bForceRefresh);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern bool GetIProbeSerialNumber([In] int lHandle, [In] int lIndex, [MarshalAs(UnmanagedType.BStr)] out string bstrSerialNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern bool SetOnServerMessageResponse([In] int lHandle, [In] int lMessageResponseId, [In] int lResponse);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		public virtual extern bool GetTimeStampResolution([In] int lHandle, out double dResolution);

		/// <summary>
		/// This is the one member keyed by a revision id instead of a device handle, and it returns
		/// both dimensions through out ints.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern bool GetLineScannerDimensions([In] int lRevisionId, out int lHeight, out int lWidth);
	}

	/// <summary>
	/// Device-level management that takes no device handle: ports are picked by an lCom number and
	/// devices by a serial number passed as a BSTR.
	/// </summary>
	[ComImport]
	[Guid("C93B7F6D-296C-4112-9D98-7B994CE3F0D7")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("MiroRio._IVelnonorDeviceManagementConnectPointEvents\0\0")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class VelnonorDeviceManagementConnectPointClass : IVelnonorDeviceManagementConnectPoint, VelnonorDeviceManagementConnectPoint, _IVelnonorDeviceManagementConnectPointEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern bool OpenBluetooth([In] int lCom, [In] int lTimeout);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern bool OpenBluetoothCancel([In] int lCom, [In] int lTimeout);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool IsBluetoothCommunicationPortBeingUsed([In] int lCom);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern bool GetNumberOfIntializedDevices(out int lDevices);

		/// <summary>
		/// The list arrives as a VARIANT object whose element type is set by the server, so inspect
		/// it before casting.
		/// </summary>
		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool GetListOfIntializedDevices([MarshalAs(UnmanagedType.Struct)] out object varList);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern bool GetNumberOfClientsUsingDevice([In][MarshalAs(UnmanagedType.BStr)] string sSerialNumber, out int lClients);

		/// <summary>
		/// Both SetNameOfDeviceAboutToBeAdvised methods return an advise index through an out int.
		/// ForceUnadviseForConnectPoint and ForceUnadviseForExtConnectPoint take a serial number
		/// and an int advise index of the same types, one pair for each connect-point kind.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(7)]
		public virtual extern bool SetNameOfDeviceAboutToBeAdvisedForConnectPoint([In][MarshalAs(UnmanagedType.BStr)] string sSerialNumber, out int lAdviseIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(8)]
		public virtual extern bool SetNameOfDeviceAboutToBeAdvisedForExtConnectPoint([In][MarshalAs(UnmanagedType.BStr)] string sSerialNumber, out int lAdviseIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern bool ForceUnadviseForConnectPoint([In][MarshalAs(UnmanagedType.BStr)] string sSerialNumber, [In] int lAdviseIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10)]
		public virtual extern bool ForceUnadviseForExtConnectPoint([In][MarshalAs(UnmanagedType.BStr)] string sSerialNumber, [In] int lAdviseIndex);
	}

	/// <summary>
	/// Settings are read and written as strings keyed by setting name, with the server's reply
	/// returned as a BSTR in pResponse for both Get and Set.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("0540ECEC-1CF5-4AC0-9310-45DF7384F828")]
	[ComSourceInterfaces("MiroRio._IVelnonorSettingsConnectPointEvents\0\0")]
	public class VelnonorSettingsConnectPointClass : IVelnonorSettingsConnectPoint, VelnonorSettingsConnectPoint, _IVelnonorSettingsConnectPointEvents_Event
	{
		/// <summary>
		/// Seven separate VARIANT outputs are filled, one for each attribute named by the
		/// parameters. Each is an object whose contents the caller must unpack.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool GetSettingsList([In] int lHandle, [MarshalAs(UnmanagedType.Struct)] out object pSettingName, [MarshalAs(UnmanagedType.Struct)] out object pSettingType, [MarshalAs(UnmanagedType.Struct)] out object pSettingMinValue, [MarshalAs(UnmanagedType.Struct)] out object pSettingMaxValue, [MarshalAs(UnmanagedType.Struct)] out object pSettingIncrement, [MarshalAs(UnmanagedType.Struct)] out object pSettingUnits, [MarshalAs(UnmanagedType.Struct)] out object pSettingEnum);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern bool Get([In] int lHandle, [In][MarshalAs(UnmanagedType.BStr)] string Setting, [MarshalAs(UnmanagedType.BStr)] out string pResponse);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool Set([In] int lHandle, [In][MarshalAs(UnmanagedType.BStr)] string Setting, [In][MarshalAs(UnmanagedType.BStr)] string Paramter, [MarshalAs(UnmanagedType.BStr)] out string pResponse);
	}

	/// <summary>
	/// Pack = 2 matches the natural alignment of the short fields, so the layout has no padding: 2
	/// bytes for nDataCount plus 2000 × 2 = 4000 bytes for nData gives 4002 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 2)]
	public struct FindCircleArray
	{
		/// <summary>
		/// This count is a field separate from the array's fixed capacity; nothing here ties it to
		/// nData, whose marshaled length is 2000 whatever this holds.
		/// </summary>
		public short nDataCount;

		/// <summary>
		/// ByValArray with SizeConst embeds the 2000 elements inline rather than as a pointer. A
		/// default-constructed struct leaves nData null, so assign a 2000-element array before
		/// marshaling, since the marshaler expects that exact length.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, ArraySubType = (UnmanagedType)80, SizeConst = 2000)]
		public short[] nData;
	}
}
