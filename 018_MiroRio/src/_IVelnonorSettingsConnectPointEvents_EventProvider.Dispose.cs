using System;
using System.Runtime.InteropServices;

namespace MiroRio
{
    internal sealed partial class _IVelnonorSettingsConnectPointEvents_EventProvider
    {
        ~_IVelnonorSettingsConnectPointEvents_EventProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Unadvises every sink and releases the connection point.
        /// </summary>
        private void Dispose(bool disposing)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IVelnonorSettingsConnectPointEvents_SinkHelper sink in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
                // The server may already be gone; nothing is left to detach then.
            }
            finally
            {
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
