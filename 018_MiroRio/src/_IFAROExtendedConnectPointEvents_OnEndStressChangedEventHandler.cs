using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Handler for the OnEndStressChanged event of _IFAROExtendedConnectPointEvents.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IFAROExtendedConnectPointEvents_OnEndStressChangedEventHandler(int nDevice, object objectID);
}
