using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnRawDeviceUpdate event of _IFAROExtendedConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnRawDeviceUpdateEventHandler(int dHandle, int nSeqNo, object pPanAngle, object pTiltAngle, double pRange, object pTemp1, object pTemp2, int lTimeStamp, int nFlagPanTilt, object pOctant1B, object pOctant2B, object pOctant3B, object pOctant4B, object pOctant1FC, object pOctant2FC, object pOctant3FC, object pOctant4FC, int nTypeOfPan, int nTypeOfTilt, object pTempComp, object pSerialNo);
}
