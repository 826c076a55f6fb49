using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnPositionUpdate2 event of _IFAROExtendedConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnPositionUpdate2EventHandler(object pX, object pY, object pZ, double pOctants, double pError, double pOctant1, double pOctant2, double pOctant3, double pOctant4, int nSection, double pUnitScale, int nSeqNo);
}
