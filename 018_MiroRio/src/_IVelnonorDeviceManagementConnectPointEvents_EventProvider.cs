/*
 * Bridges a COM connection point to .NET event handlers for four device-management events: device
 * connect, device disconnect, properties changed, and number of clients using devices changed. On
 * first use, an add_ method looks up the connection point from the container given to the
 * constructor. Each add_ call then advises one new sink helper for its handler and keeps that
 * helper, with its cookie, in a list shared by all four events. A remove_ method finds the first
 * helper holding an equal delegate and unadvises its cookie. When the list becomes empty, it
 * releases the connection point so the next add starts over. All add and remove calls lock on the
 * provider instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace MiroRio
{
    internal sealed partial class _IVelnonorDeviceManagementConnectPointEvents_EventProvider : _IVelnonorDeviceManagementConnectPointEvents_Event, IDisposable
    {
        /// <summary>
        /// Set only by the constructor, whose cast throws InvalidCastException if the object passed
        /// in does not implement IConnectionPointContainer.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per added handler, across all four events, in the order they were
        /// added. It is null before the first add and again after the last helper is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs. The add methods test this null to decide whether to call Init, and
        /// the remove methods set it back to null when the last helper goes.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Resolves the connection point for the event interface identified by the GUID below and
        /// starts an empty helper list. It is called only from the add methods, under the lock,
        /// when no connection point is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid gMetalUID = new Guid(new byte[] {
            0x86,
            0x47,
            0x7F,
            0x0D,
            0x99,
            0x92,
            0xDD,
            0x42,
            0xB6,
            0x96,
            0x58,
            0x1E,
            0x33,
            0x57,
            0xB2,
            0xB8});
            // FindConnectionPoint takes the interface ID by reference and returns the result
            // through a temporary before it is stored in the field.
            m_ConnectionPointContainer.FindConnectionPoint(ref gMetalUID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            // A fresh list is built each time Init runs, so no helpers carry over after a full
            // release.
            m_aEventSinkHelpers = new ArrayList();
        }
        /// <summary>
        /// Each call advises a separate sink, so adding the same delegate twice gives two
        /// subscriptions and two callbacks per event.
        /// </summary>
        public void add_OnDeviceConnect(_IVelnonorDeviceManagementConnectPointEvents_OnDeviceConnectEventHandler handler)
        {
            // Locking on this instance serializes every add and remove, so the list and the
            // connection point always change together.
            System.Threading.Monitor.Enter(this);
            try
            {
                // Lazy set-up: the first add, or the first add after the last remove, looks up the
                // connection point.
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = new _IVelnonorDeviceManagementConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                // Advise hands the sink to the COM source and returns the cookie that Unadvise
                // needs later. If Advise throws, the helper is never listed and the finally block
                // still exits the lock.
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnDeviceConnectDelegate = handler;
                // The helper is kept in the list so the remove methods can find it by its delegate
                // and reach its cookie.
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Unsubscribes the first helper whose connect delegate equals the handler. Helpers added
        /// for the other three events have that field null and are skipped. A handler that was
        /// never added, or a call made before any add, changes nothing.
        /// </summary>
        public void remove_OnDeviceConnect(_IVelnonorDeviceManagementConnectPointEvents_OnDeviceConnectEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    // The count is read before RemoveAt, so numHelpers still includes the helper
                    // about to be removed.
                    int numHelpers = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < numHelpers)
                    {
                        while (true)
                        {
                            _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = (_IVelnonorDeviceManagementConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate equality compares target and method, so a new delegate
                            // built from the same method and instance matches the one that was
                            // added.
                            if ((helper.m_OnDeviceConnectDelegate != null) && (helper.m_OnDeviceConnectDelegate.Equals(handler) == true))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // The cookie from Advise tells the COM source which sink to stop
                                // calling.
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // The loop runs only when numHelpers is at least 1, so this is
                                // true only when the removed helper was the last one. With one
                                // helper the list is now empty; with three, two remain and nothing
                                // is released.
                                if (numHelpers <= 1)
                                {
                                    // Marshal.ReleaseComObject decrements the wrapper's reference
                                    // count on the connection point. Nulling both fields then
                                    // makes the next add call Init again and build a new list.
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first match is removed, so a handler added twice needs
                                // two remove calls.
                                break;
                            }
                            index++;
                            // Ends the search after the last index when no helper matches.
                            if (index >= numHelpers)
                                break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same pattern as add_OnDeviceConnect, but the handler goes into the disconnect delegate
        /// field of its own helper.
        /// </summary>
        public void add_OnDeviceDisconnect(_IVelnonorDeviceManagementConnectPointEvents_OnDeviceDisconnectEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = new _IVelnonorDeviceManagementConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnDeviceDisconnectDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same search as remove_OnDeviceConnect, matched on the disconnect field. The last removal
        /// of any event kind releases the shared connection point.
        /// </summary>
        public void remove_OnDeviceDisconnect(_IVelnonorDeviceManagementConnectPointEvents_OnDeviceDisconnectEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int numHelpers = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < numHelpers)
                    {
                        while (true)
                        {
                            _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = (_IVelnonorDeviceManagementConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_OnDeviceDisconnectDelegate != null) && (helper.m_OnDeviceDisconnectDelegate.Equals(handler) == true))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (numHelpers <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= numHelpers)
                                break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same pattern as the other add methods, storing the handler in the properties-changed
        /// field.
        /// </summary>
        public void add_OnPropertiesChanged(_IVelnonorDeviceManagementConnectPointEvents_OnPropertiesChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = new _IVelnonorDeviceManagementConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnPropertiesChangedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Matches on the properties-changed field and otherwise follows the same removal and
        /// release steps.
        /// </summary>
        public void remove_OnPropertiesChanged(_IVelnonorDeviceManagementConnectPointEvents_OnPropertiesChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int numHelpers = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < numHelpers)
                    {
                        while (true)
                        {
                            _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = (_IVelnonorDeviceManagementConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_OnPropertiesChangedDelegate != null) && (helper.m_OnPropertiesChangedDelegate.Equals(handler) == true))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (numHelpers <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= numHelpers)
                                break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same pattern, storing the handler in the clients-count field.
        /// </summary>
        public void add_OnNumberOfClientsUsingDevicesChanged(_IVelnonorDeviceManagementConnectPointEvents_OnNumberOfClientsUsingDevicesChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = new _IVelnonorDeviceManagementConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnNumberOfClientsUsingDevicesChangedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Matches on the clients-count field. A call made after everything was removed finds the
        /// list null and returns.
        /// </summary>
        public void remove_OnNumberOfClientsUsingDevicesChanged(_IVelnonorDeviceManagementConnectPointEvents_OnNumberOfClientsUsingDevicesChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int numHelpers = m_aEventSinkHelpers.Count;
                    int index = 0;
                    if (0 < numHelpers)
                    {
                        while (true)
                        {
                            _IVelnonorDeviceManagementConnectPointEvents_SinkHelper helper = (_IVelnonorDeviceManagementConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_OnNumberOfClientsUsingDevicesChangedDelegate != null) && (helper.m_OnNumberOfClientsUsingDevicesChangedDelegate.Equals(handler) == true))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                if (numHelpers <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                            index++;
                            if (index >= numHelpers)
                                break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Only stores the container; no COM call happens until the first handler is added.
        /// </summary>
        public _IVelnonorDeviceManagementConnectPointEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
        /// <summary>
        /// Calls the Dispose(bool) overload with true, then tells the garbage collector not to run
        /// a finalizer for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
