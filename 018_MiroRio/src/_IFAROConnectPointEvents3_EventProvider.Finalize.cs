using System;
using System.Runtime.InteropServices;

namespace MiroRio
{
    internal sealed partial class _IFAROConnectPointEvents3_EventProvider
    {
        /// <summary>
        /// Unadvises every sink and releases the connection point; Dispose calls it.
        /// </summary>
        private void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IFAROConnectPointEvents3_SinkHelper sink in m_aEventSinkHelpers)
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
