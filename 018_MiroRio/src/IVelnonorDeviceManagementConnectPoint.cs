/*
 * Declares an imported COM interface through which a client asks a device server to open or cancel
 * a Bluetooth link on a numbered port, count and list devices and their clients, and register or
 * force-remove event subscriptions by serial number. Each call returns success as a VARIANT_BOOL
 * mapped to bool, while a failing HRESULT is thrown as a COMException, so callers have two failure
 * paths to handle. Because the interface is dual, the declared method order fixes the vtable slots
 * and must match the server's layout; the DispIds serve late-bound callers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// The Guid must equal the server's interface IID, since casting the COM object to this
    /// interface queries for it; a mismatch makes that cast throw InvalidCastException.
    /// </summary>
    [Guid("089D8D99-E298-4480-A893-FF19E4054201")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IVelnonorDeviceManagementConnectPoint
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenBluetooth(
            [In] int lCom,
            [In] int lTimeout);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenBluetoothCancel(
            [In] int lCom,
            [In] int lTimeout);

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool IsBluetoothCommunicationPortBeingUsed(
            [In] int lCom);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetNumberOfIntializedDevices(
            out int lDevices);

        /// <summary>
        /// The list arrives as a VARIANT converted to object, so its runtime type depends on what
        /// the server stores and must be checked before casting.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetListOfIntializedDevices(
            [Out, MarshalAs(UnmanagedType.Struct)] out object varList);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetNumberOfClientsUsingDevice(
            [In, MarshalAs(UnmanagedType.BStr)] string sSerialNumber,
            out int lClients);

        /// <summary>
        /// The index written to lAdviseIndex is the same kind of value ForceUnadviseForConnectPoint
        /// takes together with the serial number; the Ext pair below follows the same pattern.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetNameOfDeviceAboutToBeAdvisedForConnectPoint(
            [In, MarshalAs(UnmanagedType.BStr)] string sSerialNumber,
            out int lAdviseIndex);

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SetNameOfDeviceAboutToBeAdvisedForExtConnectPoint(
            [In, MarshalAs(UnmanagedType.BStr)] string sSerialNumber,
            out int lAdviseIndex);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ForceUnadviseForConnectPoint(
            [In, MarshalAs(UnmanagedType.BStr)] string sSerialNumber,
            [In] int lAdviseIndex);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.VariantBool)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ForceUnadviseForExtConnectPoint(
            [In, MarshalAs(UnmanagedType.BStr)] string sSerialNumber,
            [In] int lAdviseIndex);
    }
}
