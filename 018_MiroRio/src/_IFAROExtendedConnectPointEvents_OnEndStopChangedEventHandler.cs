using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnEndStopChanged event of _IFAROExtendedConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnEndStopChangedEventHandler(int nDevice, object objectID, bool bEnableState);
}
