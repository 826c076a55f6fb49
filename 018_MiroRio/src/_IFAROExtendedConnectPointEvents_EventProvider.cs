/*
 * Bridges a COM connection point to .NET delegates: each handler added for one of eight events
 * gets its own sink helper, which is advised on the connection point and then holds that handler.
 * Init looks up the connection point lazily, on the first add after construction or after the last
 * helper was removed. Helpers of every event type share one list. Removal finds the first helper
 * whose delegate for that event equals the handler, unadvises it by its cookie, and releases the
 * connection point once the list is empty. Every add and remove locks on this instance, so they
 * run one at a time.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
namespace MiroRio
{
	internal sealed partial class _IFAROExtendedConnectPointEvents_EventProvider : _IFAROExtendedConnectPointEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never cleared here; Init asks it for the connection
		/// point each time the point has to be looked up again.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// Holds one sink helper per added handler, of any event type, in add order; it is null
		/// before the first add and again after the last removal, which the remove methods check
		/// before scanning.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means not yet connected, or released after the last helper was removed; add methods
		/// test this field, not the list, to decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and starts a fresh, empty helper list; it is called only
		/// from add methods, under the lock, while the point is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// The 16 bytes form the interface id passed to FindConnectionPoint; Advise then
			// expects every sink helper to support that interface.
			Guid iid = new Guid(new byte[]
			{
				100,
				109,
				131,
				207,
				18,
				206,
				1,
				71,
				174,
				110,
				175,
				84,
				142,
				205,
				139,
				94
			});
			// An error HRESULT from the lookup surfaces as an exception, which leaves
			// m_ConnectionPoint null so the next add tries again.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			// Any earlier list was nulled together with the released point, so nothing is lost by
			// replacing it.
			this.m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each call advises a new helper, even for a handler that is already added; adding the
		/// same handler twice gives two helpers with two cookies.
		/// </summary>
		public void add_OnServerMessage(_IFAROExtendedConnectPointEvents_OnServerMessageEventHandler handler)
		{
			// Locks on the provider itself, the same monitor every add and remove here uses, so
			// two of these methods never change the list or the point at once.
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					// Connects on demand: the first add, or the first add after the last removal
					// released the point, performs the lookup.
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				// Advise gives the helper to the COM source and returns a cookie for this
				// connection; if it throws, the helper is never added to the list.
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				// Kept on the helper because the remove methods need it for Unadvise.
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				// Only this event's delegate field is set, so the helper forwards this one event
				// and its null checks make it ignore the others.
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnServerMessageDelegate = handler;
				// Added only after Advise succeeded, so every helper in the list has a cookie.
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				// In finally so an exception from Init or Advise does not leave the monitor held.
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Undoes one add: only the first helper whose server-message delegate equals the handler
		/// is unadvised, so a handler added twice needs two removes, and an unknown handler is
		/// ignored.
		/// </summary>
		public void remove_OnServerMessage(_IFAROExtendedConnectPointEvents_OnServerMessageEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// A null list means nothing is connected, so there is nothing to remove.
				if (null != this.m_aEventSinkHelpers)
				{
					// count is read once, before any RemoveAt; the loop exits right after the
					// first removal, so the shrunken list is never indexed.
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							// Delegate equality compares target and method, so a new delegate made
							// from the same method on the same object matches; helpers for other
							// events have this field null and are skipped.
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnServerMessageDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnServerMessageDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// Taken out of the list first, then disconnected with the cookie
								// saved at add time.
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								// count is the size before removal, so 1 means the list is now
								// empty. Example: one probe helper and one server-message helper
								// give count 2, so removing the server handler keeps the point;
								// removing the probe handler later sees count 1 and releases it.
								if (1 >= count)
								{
									// Releases the runtime callable wrapper for the point; nulling
									// both fields makes the next add call Init again.
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								// No match here: move to the next entry and stop after all count
								// entries were checked.
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same steps as add_OnServerMessage, but the helper carries only the end-stop delegate; it
		/// still joins the shared list and shares the one connection point.
		/// </summary>
		public void add_OnEndStopChanged(_IFAROExtendedConnectPointEvents_OnEndStopChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStopChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only on the end-stop delegate, while the last-helper test counts helpers of
		/// every event type, so the point stays connected while any handler of any event is
		/// registered.
		/// </summary>
		public void remove_OnEndStopChanged(_IFAROExtendedConnectPointEvents_OnEndStopChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStopChangedDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStopChangedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a reference-changed handler through its own helper and cookie, connecting
		/// first if no point is held.
		/// </summary>
		public void add_OnReferenceChanged(_IFAROExtendedConnectPointEvents_OnReferenceChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnReferenceChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose reference-changed delegate equals the handler; a null
		/// handler matches nothing, since helpers with a null field are skipped and Equals(null) is
		/// false.
		/// </summary>
		public void remove_OnReferenceChanged(_IFAROExtendedConnectPointEvents_OnReferenceChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnReferenceChangedDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnReferenceChangedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same add steps for the end-stress event; Advise runs while the lock is held, so other
		/// adds and removes wait until the COM source returns.
		/// </summary>
		public void add_OnEndStressChanged(_IFAROExtendedConnectPointEvents_OnEndStressChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStressChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same search as the other remove methods, keyed on the end-stress delegate field.
		/// </summary>
		public void remove_OnEndStressChanged(_IFAROExtendedConnectPointEvents_OnEndStressChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStressChangedDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnEndStressChangedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a position-update handler; the delegate is assigned after Advise returns, and
		/// until then the helper's null check makes it ignore incoming calls.
		/// </summary>
		public void add_OnPositionUpdate2(_IFAROExtendedConnectPointEvents_OnPositionUpdate2EventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnPositionUpdate2Delegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one position-update registration; when it was the last helper of any kind, the
		/// point is released.
		/// </summary>
		public void remove_OnPositionUpdate2(_IFAROExtendedConnectPointEvents_OnPositionUpdate2EventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnPositionUpdate2Delegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnPositionUpdate2Delegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a probe-changed handler on its own helper, which forwards only that event.
		/// </summary>
		public void add_OnProbeChanged(_IFAROExtendedConnectPointEvents_OnProbeChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnProbeChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first probe-changed helper matching the handler and unadvises it by its
		/// cookie.
		/// </summary>
		public void remove_OnProbeChanged(_IFAROExtendedConnectPointEvents_OnProbeChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnProbeChangedDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnProbeChangedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a raw-device-update handler; like every add here, it connects first if the
		/// point is null.
		/// </summary>
		public void add_OnRawDeviceUpdate(_IFAROExtendedConnectPointEvents_OnRawDeviceUpdateEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnRawDeviceUpdateDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one raw-device-update registration; other helpers keep their connections.
		/// </summary>
		public void remove_OnRawDeviceUpdate(_IFAROExtendedConnectPointEvents_OnRawDeviceUpdateEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnRawDeviceUpdateDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnRawDeviceUpdateDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Registers a unit-scale handler through a new helper and cookie.
		/// </summary>
		public void add_OnUnitScaleChanged(_IFAROExtendedConnectPointEvents_OnUnitScaleChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null == this.m_ConnectionPoint)
				{
					this.Init();
				}
				_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = new _IFAROExtendedConnectPointEvents_SinkHelper();
				int pdwCookie;
				this.m_ConnectionPoint.Advise(_IFAROExtendedConnectPointEvents_SinkHelper, out pdwCookie);
				_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie = pdwCookie;
				_IFAROExtendedConnectPointEvents_SinkHelper.m_OnUnitScaleChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(_IFAROExtendedConnectPointEvents_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first unit-scale helper matching the handler; if the list held only that
		/// helper, the point and list are released.
		/// </summary>
		public void remove_OnUnitScaleChanged(_IFAROExtendedConnectPointEvents_OnUnitScaleChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (null != this.m_aEventSinkHelpers)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < count)
					{
						while (true)
						{
							_IFAROExtendedConnectPointEvents_SinkHelper _IFAROExtendedConnectPointEvents_SinkHelper = (_IFAROExtendedConnectPointEvents_SinkHelper)this.m_aEventSinkHelpers[index];
							if (null != _IFAROExtendedConnectPointEvents_SinkHelper.m_OnUnitScaleChangedDelegate && _IFAROExtendedConnectPointEvents_SinkHelper.m_OnUnitScaleChangedDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(_IFAROExtendedConnectPointEvents_SinkHelper.m_dwCookie);
								if (1 >= count)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
									break;
								}
								break;
							}
							else
							{
								index++;
								if (index >= count)
								{
									break;
								}
							}
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Only stores the container, and no COM lookup happens until the first add; the cast
		/// throws InvalidCastException if the object does not implement IConnectionPointContainer.
		/// </summary>
		public _IFAROExtendedConnectPointEvents_EventProvider(object connpointContainer)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)connpointContainer;
		}

		/// <summary>
		/// Runs the Finalize method found on this type through reflection, then calls
		/// GC.SuppressFinalize so the collector does not run the finalizer a second time.
		/// </summary>
		public void Dispose()
		{
			typeof(_IFAROExtendedConnectPointEvents_EventProvider).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			GC.SuppressFinalize(this);
		}
	}
}
