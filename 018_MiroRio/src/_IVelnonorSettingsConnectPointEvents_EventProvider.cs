/*
 * Bridges a COM connection point to .NET event handlers for two settings events: a single setting
 * changed, and the settings list updated. The sink helper is the object the COM source calls, and
 * it forwards each call to whichever of its two delegates is set. The event provider gives each
 * added handler its own helper and advises it on a connection point looked up lazily from the
 * container passed to the constructor. It keeps the helpers and their cookies in one list.
 * Removing the last helper unadvises it and releases the connection point, and all add and remove
 * calls lock on the provider.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace MiroRio
{
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM reaches this object only
    /// through the events interface it implements. FHidden marks the type as hidden in the type
    /// library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IVelnonorSettingsConnectPointEvents_SinkHelper : _IVelnonorSettingsConnectPointEvents
    {
        /// <summary>
        /// Each helper has at most one of its two delegate fields set, by the add method that
        /// created it.
        /// </summary>
        public _IVelnonorSettingsConnectPointEvents_OnSingleSettingChangedEventHandler m_OnSingleSettingChangedDelegate;
        public _IVelnonorSettingsConnectPointEvents_OnSettingsListUpdatedEventHandler m_OnSettingsListUpdatedDelegate;
        /// <summary>
        /// Cookie returned by Advise, which the remove methods pass to Unadvise for this helper.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Both strings pass by reference straight through to the handler, so any values the
        /// handler writes back reach the COM caller.
        /// </summary>
        public void OnSingleSettingChanged(ref string strSectionName, ref string strSettingName )
        {
            // The null check lets a helper created for the other event ignore this call. It also
            // covers a call that arrives after Advise but before the add method has set the
            // delegate.
            if (m_OnSingleSettingChangedDelegate != null)
                m_OnSingleSettingChangedDelegate(ref strSectionName, ref strSettingName);
        }
        public void OnSettingsListUpdated()
        {
            if (m_OnSettingsListUpdatedDelegate != null)
                m_OnSettingsListUpdatedDelegate();
        }
        /// <summary>
        /// Internal, so only this assembly creates helpers. The fields start empty, and the add
        /// methods fill them after Advise.
        /// </summary>
        internal _IVelnonorSettingsConnectPointEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnSingleSettingChangedDelegate = null;
            m_OnSettingsListUpdatedDelegate = null;
        }
    }
    internal sealed partial class _IVelnonorSettingsConnectPointEvents_EventProvider : _IVelnonorSettingsConnectPointEvents_Event, IDisposable
    {
        /// <summary>
        /// Set by the constructor's cast, which throws if the object does not implement
        /// IConnectionPointContainer.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Helpers for both events share this list. It is null before the first add and after the
        /// last removal.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Finds the connection point for the settings events interface named by the GUID below and
        /// starts an empty list. It is called only under the lock, from an add method, when no
        /// connection point is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            Guid gMetalUID = new Guid(new byte[] {
            0xAA,
            0xA2,
            0x7B,
            0x4F,
            0xB4,
            0xCC,
            0x85,
            0x49,
            0xAB,
            0x6E,
            0x60,
            0xE5,
            0x59,
            0x2C,
            0x27,
            0x27});
            m_ConnectionPointContainer.FindConnectionPoint(ref gMetalUID, out tmpConnectionPoint);
            m_ConnectionPoint = tmpConnectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }
        public void add_OnSingleSettingChanged(_IVelnonorSettingsConnectPointEvents_OnSingleSettingChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                // The first add, or the first add after everything was removed, does the lookup.
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorSettingsConnectPointEvents_SinkHelper helper = new _IVelnonorSettingsConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                // If Advise throws, the helper is never listed and the finally block still exits
                // the lock.
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnSingleSettingChangedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Removes the first helper whose setting-changed delegate equals the handler by target and
        /// method. Helpers made for the list-updated event have this field null and are skipped.
        /// </summary>
        public void remove_OnSingleSettingChanged(_IVelnonorSettingsConnectPointEvents_OnSingleSettingChangedEventHandler handler)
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
                            _IVelnonorSettingsConnectPointEvents_SinkHelper helper = (_IVelnonorSettingsConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_OnSingleSettingChangedDelegate != null) && (helper.m_OnSingleSettingChangedDelegate.Equals(handler) == true))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                // numHelpers is the count before RemoveAt. With one helper, the
                                // list is now empty and the shared connection point is released;
                                // with two, one remains and the connection point stays.
                                if (numHelpers <= 1)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Only the first matching helper is removed, so a handler added
                                // twice needs two removes.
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
        /// Like add_OnSingleSettingChanged, but stores the handler in the list-updated field.
        /// </summary>
        public void add_OnSettingsListUpdated(_IVelnonorSettingsConnectPointEvents_OnSettingsListUpdatedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IVelnonorSettingsConnectPointEvents_SinkHelper helper = new _IVelnonorSettingsConnectPointEvents_SinkHelper();
                int dwCookie = 0;
                m_ConnectionPoint.Advise(helper, out dwCookie);
                helper.m_dwCookie = dwCookie;
                helper.m_OnSettingsListUpdatedDelegate = handler;
                m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        /// <summary>
        /// Same search, matched on the list-updated field. A handler never added, or a call made
        /// before any add, changes nothing.
        /// </summary>
        public void remove_OnSettingsListUpdated(_IVelnonorSettingsConnectPointEvents_OnSettingsListUpdatedEventHandler handler)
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
                            _IVelnonorSettingsConnectPointEvents_SinkHelper helper = (_IVelnonorSettingsConnectPointEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if ((helper.m_OnSettingsListUpdatedDelegate != null) && (helper.m_OnSettingsListUpdatedDelegate.Equals(handler) == true))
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
        /// Only stores the container; the first add makes the COM calls.
        /// </summary>
        public _IVelnonorSettingsConnectPointEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
        /// <summary>
        /// Runs the Dispose(bool) overload with true, then skips finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
