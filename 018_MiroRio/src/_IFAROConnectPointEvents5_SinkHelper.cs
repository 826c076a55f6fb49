using System.Runtime.InteropServices;

namespace MiroRio
{
    /// <summary>
    /// Sink advised on the connection point for one subscription: the server calls the event
    /// method, which forwards to the one delegate this sink was created for.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IFAROConnectPointEvents5_SinkHelper : _IFAROConnectPointEvents5
    {
        /// <summary>
        /// Cookie from Advise; Unadvise needs it to detach this sink.
        /// </summary>
        public int m_dwCookie;

        public _IFAROConnectPointEvents5_ReadDeviceUpdateEventHandler m_ReadDeviceUpdateDelegate;
        public _IFAROConnectPointEvents5_ReadDeviceOnHitEventHandler m_ReadDeviceOnHitDelegate;
        public _IFAROConnectPointEvents5_OnConnectEventHandler m_OnConnectDelegate;
        public _IFAROConnectPointEvents5_OnDisconnectEventHandler m_OnDisconnectDelegate;
        public _IFAROConnectPointEvents5_OnImageUpdateEventHandler m_OnImageUpdateDelegate;
        public _IFAROConnectPointEvents5_OnPositionUpdateEventHandler m_OnPositionUpdateDelegate;
        public _IFAROConnectPointEvents5_OnCGUpdateEventHandler m_OnCGUpdateDelegate;

        public void ReadDeviceUpdate(double dX, double dY, double dZ, double dA, double dB, double dC, double dE1, double dE2, double dE3, double dE4, double dE5, double dE6, double dE7, double dTemp, int dwTimeStamp, int nEndStops, int nButtons, int lStressStops, double dRawTemp1, double dRawTemp2, double dRawTemp3, double dRawTemp4, double dRawTemp5, double dRawTemp6, double dRawTemp7, double dStressDiff1, double dStressDiff2, double dStressDiff3, double dStressDiff4, double dStressDiff5, double dStressDiff6, double dStressDiff7)
        {
            if (m_ReadDeviceUpdateDelegate != null)
                m_ReadDeviceUpdateDelegate(dX, dY, dZ, dA, dB, dC, dE1, dE2, dE3, dE4, dE5, dE6, dE7, dTemp, dwTimeStamp, nEndStops, nButtons, lStressStops, dRawTemp1, dRawTemp2, dRawTemp3, dRawTemp4, dRawTemp5, dRawTemp6, dRawTemp7, dStressDiff1, dStressDiff2, dStressDiff3, dStressDiff4, dStressDiff5, dStressDiff6, dStressDiff7);
        }

        public void ReadDeviceOnHit(double dX, double dY, double dZ, double dA, double dB, double dC, double dE1, double dE2, double dE3, double dE4, double dE5, double dE6, double dE7, double dTemp, int dwTimeStamp, int nEndStops, int nButtons, int lStressStops, double dRawTemp1, double dRawTemp2, double dRawTemp3, double dRawTemp4, double dRawTemp5, double dRawTemp6, double dRawTemp7, double dStressDiff1, double dStressDiff2, double dStressDiff3, double dStressDiff4, double dStressDiff5, double dStressDiff6, double dStressDiff7)
        {
            if (m_ReadDeviceOnHitDelegate != null)
                m_ReadDeviceOnHitDelegate(dX, dY, dZ, dA, dB, dC, dE1, dE2, dE3, dE4, dE5, dE6, dE7, dTemp, dwTimeStamp, nEndStops, nButtons, lStressStops, dRawTemp1, dRawTemp2, dRawTemp3, dRawTemp4, dRawTemp5, dRawTemp6, dRawTemp7, dStressDiff1, dStressDiff2, dStressDiff3, dStressDiff4, dStressDiff5, dStressDiff6, dStressDiff7);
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

        public void OnImageUpdate(object ImageData, int nRows, int nColumns)
        {
            if (m_OnImageUpdateDelegate != null)
                m_OnImageUpdateDelegate(ImageData, nRows, nColumns);
        }

        public void OnPositionUpdate(object varXs, object varYs, object varZs, double dX, double dY, double dZ, double dA, double dB, double dC, double dE1, double dE2, double dE3, double dE4, double dE5, double dE6, double dE7, double dTemp, int dwTimeStmp, int nEndStops, int nButtons, int lStressStops, double dRawTemp1, double dRawTemp2, double dRawTemp3, double dRawTemp4, double dRawTemp5, double dRawTemp6, double dRawTemp7, double dStressDiff1, double dStressDiff2, double dStressDiff3, double dStressDiff4, double dStressDiff5, double dStressDiff6, double dStressDiff7)
        {
            if (m_OnPositionUpdateDelegate != null)
                m_OnPositionUpdateDelegate(varXs, varYs, varZs, dX, dY, dZ, dA, dB, dC, dE1, dE2, dE3, dE4, dE5, dE6, dE7, dTemp, dwTimeStmp, nEndStops, nButtons, lStressStops, dRawTemp1, dRawTemp2, dRawTemp3, dRawTemp4, dRawTemp5, dRawTemp6, dRawTemp7, dStressDiff1, dStressDiff2, dStressDiff3, dStressDiff4, dStressDiff5, dStressDiff6, dStressDiff7);
        }

        public void OnCGUpdate(object varStatus, object varCGs, object varCols)
        {
            if (m_OnCGUpdateDelegate != null)
                m_OnCGUpdateDelegate(varStatus, varCGs, varCols);
        }

        internal _IFAROConnectPointEvents5_SinkHelper()
        {
        }
    }
}
