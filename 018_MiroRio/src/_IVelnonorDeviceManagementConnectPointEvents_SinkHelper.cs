/*
 * Forwards the four device-management COM events to delegates held in public fields, calling each
 * only when its field is set and otherwise doing nothing. It also carries an int cookie field,
 * starting at zero, next to the delegates.
 */
using System.Runtime.InteropServices;
namespace MiroRio
{
	/// <summary>
	/// Same COM visibility as the other sink helper: no generated class interface, and hidden in
	/// type libraries.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IVelnonorDeviceManagementConnectPointEvents_SinkHelper : _IVelnonorDeviceManagementConnectPointEvents
	{
		public int m_dwCookie;

		public _IVelnonorDeviceManagementConnectPointEvents_OnDeviceConnectEventHandler m_OnDeviceConnectDelegate;

		public _IVelnonorDeviceManagementConnectPointEvents_OnDeviceDisconnectEventHandler m_OnDeviceDisconnectDelegate;

		public _IVelnonorDeviceManagementConnectPointEvents_OnPropertiesChangedEventHandler m_OnPropertiesChangedDelegate;

		public _IVelnonorDeviceManagementConnectPointEvents_OnNumberOfClientsUsingDevicesChangedEventHandler m_OnNumberOfClientsUsingDevicesChangedDelegate;

		/// <summary>
		/// deviceName is passed by ref, so a handler's assignment is seen by this method's caller;
		/// OnDeviceDisconnect works the same way.
		/// </summary>
		public void OnDeviceConnect(ref string deviceName, int nHandle, int nStatus)
		{
			if (this.m_OnDeviceConnectDelegate != null)
			{
				this.m_OnDeviceConnectDelegate(ref deviceName, nHandle, nStatus);
			}
		}

		public void OnDeviceDisconnect(ref string deviceName, int nHandle, int nStatus)
		{
			if (this.m_OnDeviceDisconnectDelegate != null)
			{
				this.m_OnDeviceDisconnectDelegate(ref deviceName, nHandle, nStatus);
			}
		}

		public void OnPropertiesChanged(bool bOnlineMode, bool bProbePresent, bool bReferenceObject, bool bStylus)
		{
			if (this.m_OnPropertiesChangedDelegate != null)
			{
				this.m_OnPropertiesChangedDelegate(bOnlineMode, bProbePresent, bReferenceObject, bStylus);
			}
		}

		/// <summary>
		/// Passes no arguments, so the handler receives no data with this event.
		/// </summary>
		public void OnNumberOfClientsUsingDevicesChanged()
		{
			if (this.m_OnNumberOfClientsUsingDevicesChangedDelegate != null)
			{
				this.m_OnNumberOfClientsUsingDevicesChangedDelegate();
			}
		}

		/// <summary>
		/// Internal, so instances come only from this assembly; every field starts at null or zero.
		/// </summary>
		internal _IVelnonorDeviceManagementConnectPointEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnDeviceConnectDelegate = null;
			this.m_OnDeviceDisconnectDelegate = null;
			this.m_OnPropertiesChangedDelegate = null;
			this.m_OnNumberOfClientsUsingDevicesChangedDelegate = null;
		}
	}
}
