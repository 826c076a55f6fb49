/*
 * Base for command classes that reach the device through a shared connection. Derived classes read
 * m_ConnectionInterface, which stays null until SetCommunicationChannel is called and becomes null
 * again after Dispose.
 */
using System;

namespace GeoComClient
{
    public class GeoComBase
    {
        protected ConnectionInterface m_ConnectionInterface;
        #region Object & Class

        protected GeoComBase()
        {
            m_ConnectionInterface = null;
        }

        public void SetCommunicationChannel(IConnectionInterface connectionInterface)
        {
            // The cast throws InvalidCastException unless the argument is a ConnectionInterface or
            // null.
            m_ConnectionInterface = (ConnectionInterface)connectionInterface;
        }

        public void Dispose()
        {
            m_ConnectionInterface = null;
        }
        #endregion
    }
}
