/*
 * Declares the event interface a device server calls back on, plus delegates for its connect and
 * disconnect events. Because it is a pure IDispatch interface, the server invokes each event by
 * DispId with positional arguments, so an implementing sink must keep parameter order and types
 * exactly as declared. ReadDeviceUpdate and ReadDeviceOnHit carry the same 32 values: six pose
 * doubles, seven E values, a temperature, four integers, then seven raw temperatures and seven
 * stress-stop differences.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    [Guid("B89C3FD3-4C47-44A3-A9DC-108A6A0F63C4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface _IFAROConnectPointEvents3
    {
        /// <summary>
        /// Arguments are matched by position only, so swapping two doubles here would silently
        /// deliver values into the wrong parameters rather than fail.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadDeviceUpdate(
            [In] double lfX,
            [In] double lfY,
            [In] double lfZ,
            [In] double lfA,
            [In] double lfB,
            [In] double lfC,
            [In] double lfE1,
            [In] double lfE2,
            [In] double lfE3,
            [In] double lfE4,
            [In] double lfE5,
            [In] double lfE6,
            [In] double lfE7,
            [In] double lfTemperature,
            [In] int dwTimeStamp,
            [In] int nEndStops,
            [In] int nButtons,
            [In] int lStressStops,
            [In] double lfRawTemperatures1,
            [In] double lfRawTemperatures2,
            [In] double lfRawTemperatures3,
            [In] double lfRawTemperatures4,
            [In] double lfRawTemperatures5,
            [In] double lfRawTemperatures6,
            [In] double lfRawTemperatures7,
            [In] double lfStressStopDifference1,
            [In] double lfStressStopDifference2,
            [In] double lfStressStopDifference3,
            [In] double lfStressStopDifference4,
            [In] double lfStressStopDifference5,
            [In] double lfStressStopDifference6,
            [In] double lfStressStopDifference7);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ReadDeviceOnHit(
            [In] double lfX,
            [In] double lfY,
            [In] double lfZ,
            [In] double lfA,
            [In] double lfB,
            [In] double lfC,
            [In] double lfE1,
            [In] double lfE2,
            [In] double lfE3,
            [In] double lfE4,
            [In] double lfE5,
            [In] double lfE6,
            [In] double lfE7,
            [In] double lfTemperature,
            [In] int dwTimeStamp,
            [In] int nEndStops,
            [In] int nButtons,
            [In] int lStressStops,
            [In] double lfRawTemperatures1,
            [In] double lfRawTemperatures2,
            [In] double lfRawTemperatures3,
            [In] double lfRawTemperatures4,
            [In] double lfRawTemperatures5,
            [In] double lfRawTemperatures6,
            [In] double lfRawTemperatures7,
            [In] double lfStressStopDifference1,
            [In] double lfStressStopDifference2,
            [In] double lfStressStopDifference3,
            [In] double lfStressStopDifference4,
            [In] double lfStressStopDifference5,
            [In] double lfStressStopDifference6,
            [In] double lfStressStopDifference7);

        /// <summary>
        /// OnConnect and OnDisconnect receive only an integer handle, the same type as the lHandle
        /// arguments the other interfaces accept.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnConnect([In] int lHandle);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDisconnect([In] int lHandle);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of any type library exported from this assembly;
    /// their single int parameter matches OnConnect and OnDisconnect, so handlers attach with the
    /// same signature.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROConnectPointEvents3_OnConnectEventHandler([In] int lHandle);
    [ComVisible(false)]
    public delegate void _IFAROConnectPointEvents3_OnDisconnectEventHandler([In] int lHandle);
}
