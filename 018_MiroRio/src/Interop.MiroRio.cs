/*
 * Two classes expose COM connection-point events as .NET events, each wrapping an object that must
 * implement IConnectionPointContainer. On the first add to any of a provider's events, Init looks
 * up one connection point using a fixed interface GUID and starts an empty sink list. Every add
 * creates a new sink helper and registers it with Advise. It stores the returned cookie and the
 * one delegate on that sink, then appends the sink to the list, which all of the provider's events
 * share. A remove finds the first sink whose matching delegate equals the handler and calls
 * Unadvise with its cookie; if that was the last sink, it releases the connection point and nulls
 * both fields so the next add starts again at Init. Every add and remove runs under a monitor lock
 * on the provider instance.
 */
namespace MiroRio {
    using System;
    
    
    /// <summary>
    /// _IFAROConnectPointEvents5_EventProvider
    /// </summary>
    internal sealed partial class _IFAROConnectPointEvents5_EventProvider : _IFAROConnectPointEvents5_Event, IDisposable {
        
        /// <summary>
        /// Set only by the constructor and read only by Init. Later adds never query it again while
        /// a connection point is held, so it matters again only after the last remove has reset
        /// that connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink per successful add, across all seven events. Each sink carries its Advise
        /// cookie and exactly one non-null delegate field. The field is null before the first add
        /// and again after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// A null value means nothing is subscribed. Every add tests it to decide whether Init must
        /// run, and the remove that empties the list sets it back to null after releasing it.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Runs only inside an add accessor, under the lock, while m_ConnectionPoint is null. It
        /// fetches the connection point for this provider's event interface and replaces the sink
        /// list with a new empty one.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pRetVal = null;
            // These 16 bytes are the interface ID handed to FindConnectionPoint; the Guid(byte[])
            // constructor throws if the array is not exactly 16 long. The GUID is held in a local
            // because FindConnectionPoint takes it by ref.
            System.Guid tmp = new System.Guid(new byte[] {
                        180,
                        42,
                        253,
                        82,
                        152,
                        12,
                        3,
                        74,
                        148,
                        229,
                        185,
                        35,
                        18,
                        167,
                        204,
                        129});
            // This interop signature returns void, so a failing HRESULT surfaces as an exception.
            // In that case m_ConnectionPoint stays null, the add that called Init is abandoned,
            // and a later add runs Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pRetVal);
            m_ConnectionPoint = pRetVal;
            // The list is created here rather than in the constructor. As a result, a remove
            // called before any add finds a null list and returns without doing anything.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// ReadDeviceUpdate
        /// </summary>
        public event _IFAROConnectPointEvents5_ReadDeviceUpdateEventHandler ReadDeviceUpdate {
            // Each call makes its own sink and its own Advise registration, even when the same
            // handler is added twice. Adding one handler twice therefore leaves two sinks with two
            // cookies, and each later remove takes away only one of them.
            add {
                // Enter is paired with Exit in the finally block, so an exception from Init or
                // Advise still releases the lock.
                System.Threading.Monitor.Enter(this);
                try {
                    // The connection point is set up lazily, so constructing the provider makes no
                    // COM call. The first subscriber to any event pays for the lookup.
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    // Advise hands the sink to the COM object as an event receiver and returns a
                    // cookie, which is the only thing Unadvise accepts later. If Advise throws,
                    // the sink is never added to the list.
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    // Only this delegate field is filled in, and the sink's other delegate fields
                    // stay null. That is how the remove accessors of other events skip this sink.
                    eventSink.m_ReadDeviceUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes at most one subscription: the first sink, in list order, whose
            // ReadDeviceUpdate delegate equals value. A handler that was never added, a null
            // value, or a call before any add changes nothing.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        // cnt is read before any RemoveAt. The loop breaks as soon as it removes
                        // an entry, so the stale bound is never used to index the shrunken list.
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            // The null check skips sinks that belong to other events.
                            // Delegate.Equals compares target and method, so a delegate freshly
                            // built from the same instance method still matches the one that was
                            // added.
                            if (((eventSink.m_ReadDeviceUpdateDelegate != null) 
                                        && eventSink.m_ReadDeviceUpdateDelegate.Equals(value))) {
                                // The entry is dropped from the list first, and then the COM
                                // object is told to stop calling it, using the cookie saved when
                                // it was added.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // cnt is the count before removal, so a value of 1 means this sink
                                // was the provider's only subscription of any kind. For example,
                                // with one OnConnect sink and one ReadDeviceUpdate sink, removing
                                // the latter sees cnt 2 and keeps the connection point.
                                if (cnt == 1) {
                                    // This releases the wrapper's reference to the connection
                                    // point. Nulling both fields returns the provider to its
                                    // unsubscribed state, so the next add calls Init for a fresh
                                    // connection point and list.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                // Stops after the first match, so a handler added twice must be
                                // removed twice.
                                break;
                            }
                        }
                    }
                }
                finally {
                    // Releases the lock whether the loop matched, found nothing, or Unadvise
                    // threw.
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// ReadDeviceOnHit
        /// </summary>
        public event _IFAROConnectPointEvents5_ReadDeviceOnHitEventHandler ReadDeviceOnHit {
            // Follows the same steps as the ReadDeviceUpdate add, but fills in only
            // m_ReadDeviceOnHitDelegate. The sink joins the list that the other six events share.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    // Each subscription of this event gets its own cookie, independent of any
                    // cookies held by sinks of other events.
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_ReadDeviceOnHitDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Looks only at m_ReadDeviceOnHitDelegate. A sink added through another event has null
            // here and is passed over, even when it holds the very same delegate object.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        // Counts sinks of every event, not just this one, which is why the cnt ==
                        // 1 test below means the whole provider is now empty.
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_ReadDeviceOnHitDelegate != null) 
                                        && eventSink.m_ReadDeviceOnHitDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Example: a single ReadDeviceOnHit subscriber removed on its own
                                // gives cnt 1, so the connection point is released. If one
                                // OnCGUpdate sink is still present, cnt is 2 and nothing is
                                // released.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnConnect
        /// </summary>
        public event _IFAROConnectPointEvents5_OnConnectEventHandler OnConnect {
            // Subscribes one OnConnect handler. If no connection point is held, it first runs
            // Init, which also resets the shared list.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    // The connection point comes from Init or an earlier add. Reaching this line
                    // inside the lock means it is non-null unless Init threw.
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_OnConnectDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes the earliest matching OnConnect sink only. Sinks later in the list with the
            // same handler stay advised.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnConnectDelegate != null) 
                                        && eventSink.m_OnConnectDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                // Unadvise uses the cookie recorded when this particular sink was
                                // added, not one belonging to another sink of the same handler.
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnDisconnect
        /// </summary>
        public event _IFAROConnectPointEvents5_OnDisconnectEventHandler OnDisconnect {
            // Subscribes one OnDisconnect handler through a fresh sink and a separate Advise call.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    // Setting only the OnDisconnect field marks this sink as belonging to that
                    // event for every later remove scan.
                    eventSink.m_OnDisconnectDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // A null or unknown value falls through the loop without a match and leaves the list
            // and connection point unchanged.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnDisconnectDelegate != null) 
                                        && eventSink.m_OnDisconnectDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Both fields are cleared only here, when the removed sink was the
                                // last entry. They are never cleared on a partial removal.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnImageUpdate
        /// </summary>
        public event _IFAROConnectPointEvents5_OnImageUpdateEventHandler OnImageUpdate {
            // Subscribes one OnImageUpdate handler. Like every add here, it runs entirely under
            // the provider's monitor.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    // If this call throws, the sink was never listed, the lock is still released
                    // by finally, and the state matches the state before the add.
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_OnImageUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Matches only against m_OnImageUpdateDelegate and removes at most one sink.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnImageUpdateDelegate != null) 
                                        && eventSink.m_OnImageUpdateDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Example: three OnImageUpdate adds followed by three removes give
                                // cnt values of 3, 2 and 1. Only the third remove releases the
                                // connection point.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnPositionUpdate
        /// </summary>
        public event _IFAROConnectPointEvents5_OnPositionUpdateEventHandler OnPositionUpdate {
            // Subscribes one OnPositionUpdate handler, creating the connection point first if none
            // is held.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    // The handler is stored after Advise returns, so the sink is already
                    // registered before its delegate field is set. Both steps finish before the
                    // lock is released.
                    eventSink.m_OnPositionUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes the first sink whose OnPositionUpdate delegate equals value. The match uses
            // delegate equality, not reference identity of the sink.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnPositionUpdateDelegate != null) 
                                        && eventSink.m_OnPositionUpdateDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // The released connection point is not reused. A later add calls
                                // FindConnectionPoint again through Init.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnCGUpdate
        /// </summary>
        public event _IFAROConnectPointEvents5_OnCGUpdateEventHandler OnCGUpdate {
            // Subscribes one OnCGUpdate handler. It is the last of the seven events that share
            // this provider's sink list and connection point.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents5_SinkHelper eventSink = new _IFAROConnectPointEvents5_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    // Only the OnCGUpdate field is set. Every other remove accessor's null check
                    // skips this sink.
                    eventSink.m_OnCGUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Same removal rules as the other events. If the list is null, nothing happens, and at
            // most one matching sink is taken out.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents5_SinkHelper eventSink = ((_IFAROConnectPointEvents5_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnCGUpdateDelegate != null) 
                                        && eventSink.m_OnCGUpdateDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Applies whether the last remaining sink belonged to this event
                                // or not; the count covers the whole provider.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public _IFAROConnectPointEvents5_EventProvider(object obj) {
            // Casting obj throws InvalidCastException if it lacks IConnectionPointContainer. Apart
            // from that cast, nothing happens until the first add.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(obj));
        }
        
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() {
            // Calls Finalize directly, then GC.SuppressFinalize prevents the collector from
            // running finalization again for this object.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// _IFAROConnectPointEvents3_EventProvider
    /// </summary>
    internal sealed partial class _IFAROConnectPointEvents3_EventProvider : _IFAROConnectPointEvents3_Event, IDisposable {
        
        /// <summary>
        /// Plays the same role as the first class's container field, cast once in the constructor
        /// and queried by Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Shared by this provider's four events, with one sink per successful add and null while
        /// nothing is subscribed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Non-null exactly while at least one subscription added through this provider has not yet
        /// been removed.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Same lazy setup as the first class, but it looks up a different event interface and
        /// creates sinks of this class's own helper type.
        /// </summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pRetVal = null;
            // A different 16-byte interface ID from the first class's, so the two providers attach
            // to separate connection points on their containers.
            System.Guid tmp = new System.Guid(new byte[] {
                        211,
                        63,
                        156,
                        184,
                        71,
                        76,
                        163,
                        68,
                        169,
                        220,
                        16,
                        138,
                        106,
                        15,
                        99,
                        196});
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pRetVal);
            m_ConnectionPoint = pRetVal;
            // The old list, if any, was already set to null by the last remove. Init always starts
            // from an empty list.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// ReadDeviceUpdate
        /// </summary>
        public event _IFAROConnectPointEvents3_ReadDeviceUpdateEventHandler ReadDeviceUpdate {
            // Subscribes one ReadDeviceUpdate handler on this provider's interface. A handler
            // added here is unrelated to one added to the same-named event on the first class.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents3_SinkHelper eventSink = new _IFAROConnectPointEvents3_SinkHelper();
                    int dwCookie = 0;
                    // Registers the sink and receives its cookie. An exception here leaves no sink
                    // in the list.
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_ReadDeviceUpdateDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes the first sink whose ReadDeviceUpdate delegate equals value, and only from
            // this provider's list.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents3_SinkHelper eventSink = ((_IFAROConnectPointEvents3_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_ReadDeviceUpdateDelegate != null) 
                                        && eventSink.m_ReadDeviceUpdateDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // With four events sharing one list, cnt 1 means no subscription
                                // of any of them remains.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// ReadDeviceOnHit
        /// </summary>
        public event _IFAROConnectPointEvents3_ReadDeviceOnHitEventHandler ReadDeviceOnHit {
            // Subscribes one ReadDeviceOnHit handler with its own sink and cookie.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents3_SinkHelper eventSink = new _IFAROConnectPointEvents3_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_ReadDeviceOnHitDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Sinks of the other three events hold null in this field and are skipped.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents3_SinkHelper eventSink = ((_IFAROConnectPointEvents3_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_ReadDeviceOnHitDelegate != null) 
                                        && eventSink.m_ReadDeviceOnHitDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Example: one ReadDeviceOnHit sink and one OnDisconnect sink;
                                // removing either sees cnt 2, and removing the other afterwards
                                // sees cnt 1 and releases the connection point.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnConnect
        /// </summary>
        public event _IFAROConnectPointEvents3_OnConnectEventHandler OnConnect {
            // Subscribes one OnConnect handler, running Init first if needed.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents3_SinkHelper eventSink = new _IFAROConnectPointEvents3_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_OnConnectDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // A handler added twice needs two removes, because each call stops at the first match.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents3_SinkHelper eventSink = ((_IFAROConnectPointEvents3_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnConnectDelegate != null) 
                                        && eventSink.m_OnConnectDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// OnDisconnect
        /// </summary>
        public event _IFAROConnectPointEvents3_OnDisconnectEventHandler OnDisconnect {
            // Subscribes one OnDisconnect handler, the last of this provider's four events.
            add {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_ConnectionPoint == null)) {
                        this.Init();
                    }
                    _IFAROConnectPointEvents3_SinkHelper eventSink = new _IFAROConnectPointEvents3_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(eventSink, out dwCookie);
                    eventSink.m_dwCookie = dwCookie;
                    eventSink.m_OnDisconnectDelegate = value;
                    m_aEventSinkHelpers.Add(eventSink);
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes at most one OnDisconnect sink, leaving the others in list order.
            remove {
                System.Threading.Monitor.Enter(this);
                try {
                    if ((this.m_aEventSinkHelpers != null)) {
                        int cnt = m_aEventSinkHelpers.Count;
                        for (int index = 0; (index < cnt); index = (index + 1)) {
                            _IFAROConnectPointEvents3_SinkHelper eventSink = ((_IFAROConnectPointEvents3_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((eventSink.m_OnDisconnectDelegate != null) 
                                        && eventSink.m_OnDisconnectDelegate.Equals(value))) {
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(eventSink.m_dwCookie);
                                // Clears both fields so this provider returns to the state it had
                                // straight after construction.
                                if (cnt == 1) {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public _IFAROConnectPointEvents3_EventProvider(object obj) {
            // Only stores the cast container; no connection point exists until the first add.
            m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(obj));
        }
        
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() {
            // As in the first class, Finalize runs here and SuppressFinalize stops a second run by
            // the collector.
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
