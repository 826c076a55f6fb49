using System;
using System.Runtime.InteropServices;

namespace MiroRio
{
    internal sealed partial class _IFAROExtendedConnectPointEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink and releases the connection point; Dispose runs it early.
        /// </summary>
        ~_IFAROExtendedConnectPointEvents_EventProvider()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint != null)
                {
                    foreach (_IFAROExtendedConnectPointEvents_SinkHelper sink in m_aEventSinkHelpers)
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
