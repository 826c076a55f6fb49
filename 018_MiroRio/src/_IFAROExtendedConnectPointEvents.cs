using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Dispatch source interface of the extended connect point's events. The server fires them by
    /// DispId; the ids follow the declaration order.
    /// </summary>
    [ComImport]
    [Guid("CF836D64-CE12-4701-AE6E-AF548ECD8B5E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IFAROExtendedConnectPointEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnServerMessage([In] int nDevice, [In] int messageID, [In] ref string message, [In] int param1, [In] int param2);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnEndStopChanged([In] int nDevice, [In] object objectID, [In] bool bEnableState);

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnReferenceChanged([In] int nDevice);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnEndStressChanged([In] int nDevice, [In] object objectID);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPositionUpdate2([In] object pX, [In] object pY, [In] object pZ, [In] double pOctants, [In] double pError, [In] double pOctant1, [In] double pOctant2, [In] double pOctant3, [In] double pOctant4, [In] int nSection, [In] double pUnitScale, [In] int nSeqNo);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProbeChanged([In] bool bState, [In] object pStylus, [In] object pFace, [In] object pTemp, [In] object pComp, [In] object pRawX, [In] object pRawY, [In] object pRawZ, [In] object pRawOctants, [In] object pX, [In] object pY, [In] object pZ, [In] object pOctants, [In] object pError, [In] object pOctant1, [In] object pOctant2, [In] object pOctant3, [In] object pOctant4, [In] object pUnitScale);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRawDeviceUpdate([In] int dHandle, [In] int nSeqNo, [In] object pPanAngle, [In] object pTiltAngle, [In] double pRange, [In] object pTemp1, [In] object pTemp2, [In] int lTimeStamp, [In] int nFlagPanTilt, [In] object pOctant1B, [In] object pOctant2B, [In] object pOctant3B, [In] object pOctant4B, [In] object pOctant1FC, [In] object pOctant2FC, [In] object pOctant3FC, [In] object pOctant4FC, [In] int nTypeOfPan, [In] int nTypeOfTilt, [In] object pTempComp, [In] object pSerialNo);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnUnitScaleChanged([In] ref double fscale);
    }
}
