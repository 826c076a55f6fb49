using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnProbeChanged event of _IFAROExtendedConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnProbeChangedEventHandler(bool bState, object pStylus, object pFace, object pTemp, object pComp, object pRawX, object pRawY, object pRawZ, object pRawOctants, object pX, object pY, object pZ, object pOctants, object pError, object pOctant1, object pOctant2, object pOctant3, object pOctant4, object pUnitScale);
}
