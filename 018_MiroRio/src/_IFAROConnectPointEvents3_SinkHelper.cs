using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Sink advised on the connection point for one subscription: the server calls the event
    /// method, which forwards to the one delegate this sink was created for.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IFAROConnectPointEvents3_SinkHelper : _IFAROConnectPointEvents3
    {
        /// <summary>
        /// Cookie from Advise; Unadvise needs it to detach this sink.
        /// </summary>
        public int m_dwCookie;

        public _IFAROConnectPointEvents3_ReadDeviceUpdateEventHandler m_ReadDeviceUpdateDelegate;
        public _IFAROConnectPointEvents3_ReadDeviceOnHitEventHandler m_ReadDeviceOnHitDelegate;
        public _IFAROConnectPointEvents3_OnConnectEventHandler m_OnConnectDelegate;
        public _IFAROConnectPointEvents3_OnDisconnectEventHandler m_OnDisconnectDelegate;

        public void ReadDeviceUpdate(double lfX, double lfY, double lfZ, double lfA, double lfB, double lfC, double lfE1, double lfE2, double lfE3, double lfE4, double lfE5, double lfE6, double lfE7, double lfTemperature, int dwTimeStamp, int nEndStops, int nButtons, int lStressStops, double lfRawTemperatures1, double lfRawTemperatures2, double lfRawTemperatures3, double lfRawTemperatures4, double lfRawTemperatures5, double lfRawTemperatures6, double lfRawTemperatures7, double lfStressStopDifference1, double lfStressStopDifference2, double lfStressStopDifference3, double lfStressStopDifference4, double lfStressStopDifference5, double lfStressStopDifference6, double lfStressStopDifference7)
        {
            if (m_ReadDeviceUpdateDelegate != null)
                m_ReadDeviceUpdateDelegate(lfX, lfY, lfZ, lfA, lfB, lfC, lfE1, lfE2, lfE3, lfE4, lfE5, lfE6, lfE7, lfTemperature, dwTimeStamp, nEndStops, nButtons, lStressStops, lfRawTemperatures1, lfRawTemperatures2, lfRawTemperatures3, lfRawTemperatures4, lfRawTemperatures5, lfRawTemperatures6, lfRawTemperatures7, lfStressStopDifference1, lfStressStopDifference2, lfStressStopDifference3, lfStressStopDifference4, lfStressStopDifference5, lfStressStopDifference6, lfStressStopDifference7);
        }

        public void ReadDeviceOnHit(double lfX, double lfY, double lfZ, double lfA, double lfB, double lfC, double lfE1, double lfE2, double lfE3, double lfE4, double lfE5, double lfE6, double lfE7, double lfTemperature, int dwTimeStamp, int nEndStops, int nButtons, int lStressStops, double lfRawTemperatures1, double lfRawTemperatures2, double lfRawTemperatures3, double lfRawTemperatures4, double lfRawTemperatures5, double lfRawTemperatures6, double lfRawTemperatures7, double lfStressStopDifference1, double lfStressStopDifference2, double lfStressStopDifference3, double lfStressStopDifference4, double lfStressStopDifference5, double lfStressStopDifference6, double lfStressStopDifference7)
        {
            if (m_ReadDeviceOnHitDelegate != null)
                m_ReadDeviceOnHitDelegate(lfX, lfY, lfZ, lfA, lfB, lfC, lfE1, lfE2, lfE3, lfE4, lfE5, lfE6, lfE7, lfTemperature, dwTimeStamp, nEndStops, nButtons, lStressStops, lfRawTemperatures1, lfRawTemperatures2, lfRawTemperatures3, lfRawTemperatures4, lfRawTemperatures5, lfRawTemperatures6, lfRawTemperatures7, lfStressStopDifference1, lfStressStopDifference2, lfStressStopDifference3, lfStressStopDifference4, lfStressStopDifference5, lfStressStopDifference6, lfStressStopDifference7);
        }

        public void OnConnect(int lHandle)
        {
            if (m_OnConnectDelegate != null)
                m_OnConnectDelegate(lHandle);
        }

        public void OnDisconnect(int lHandle)
        {
            if (m_OnDisconnectDelegate != null)
                m_OnDisconnectDelegate(lHandle);
        }

        internal _IFAROConnectPointEvents3_SinkHelper()
        {
        }
    }
}
