/*
 * Receives the calls of one COM event interface and forwards each to a .NET delegate stored in a
 * public field. The event provider creates one helper per added handler, advises it, and then sets
 * its cookie and one delegate field. Each method calls its delegate only when that field is set,
 * so events whose field is null are ignored. Arguments pass through unchanged, and the ref
 * parameters let a handler's assignment flow back to the caller.
 */
using System.Runtime.InteropServices;
namespace MiroRio
{
	/// <summary>
	/// ClassInterface None exposes only the implemented event interface to COM instead of a
	/// generated class interface, and FHidden marks the type as hidden in type libraries.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IFAROExtendedConnectPointEvents_SinkHelper : _IFAROExtendedConnectPointEvents
	{
		/// <summary>
		/// Cookie returned by Advise; the provider passes it to Unadvise when the matching handler
		/// is removed, and it stays zero until the provider sets it.
		/// </summary>
		public int m_dwCookie;

		/// <summary>
		/// Public so the provider can assign the handler right after Advise; the provider fills
		/// only one of these eight delegate fields per helper.
		/// </summary>
		public _IFAROExtendedConnectPointEvents_OnServerMessageEventHandler m_OnServerMessageDelegate;

		public _IFAROExtendedConnectPointEvents_OnEndStopChangedEventHandler m_OnEndStopChangedDelegate;

		public _IFAROExtendedConnectPointEvents_OnReferenceChangedEventHandler m_OnReferenceChangedDelegate;

		public _IFAROExtendedConnectPointEvents_OnEndStressChangedEventHandler m_OnEndStressChangedDelegate;

		public _IFAROExtendedConnectPointEvents_OnPositionUpdate2EventHandler m_OnPositionUpdate2Delegate;

		public _IFAROExtendedConnectPointEvents_OnProbeChangedEventHandler m_OnProbeChangedDelegate;

		public _IFAROExtendedConnectPointEvents_OnRawDeviceUpdateEventHandler m_OnRawDeviceUpdateDelegate;

		public _IFAROExtendedConnectPointEvents_OnUnitScaleChangedEventHandler m_OnUnitScaleChangedDelegate;

		/// <summary>
		/// message is passed by ref, so a handler that assigns to it changes the value seen by this
		/// method's caller.
		/// </summary>
		public void OnServerMessage(int nDevice, int messageID, ref string message, int param1, int param2)
		{
			if (this.m_OnServerMessageDelegate != null)
			{
				this.m_OnServerMessageDelegate(nDevice, messageID, ref message, param1, param2);
			}
		}

		public void OnEndStopChanged(int nDevice, object objectID, bool bEnableState)
		{
			if (this.m_OnEndStopChangedDelegate != null)
			{
				this.m_OnEndStopChangedDelegate(nDevice, objectID, bEnableState);
			}
		}

		public void OnReferenceChanged(int nDevice)
		{
			if (this.m_OnReferenceChangedDelegate != null)
			{
				this.m_OnReferenceChangedDelegate(nDevice);
			}
		}

		public void OnEndStressChanged(int nDevice, object objectID)
		{
			if (this.m_OnEndStressChangedDelegate != null)
			{
				this.m_OnEndStressChangedDelegate(nDevice, objectID);
			}
		}

		/// <summary>
		/// Arguments pass through without conversion; the object parameters keep whatever types
		/// interop produced.
		/// </summary>
		public void OnPositionUpdate2(object pX, object pY, object pZ, double pOctants, double pError, double pOctant1, double pOctant2, double pOctant3, double pOctant4, int nSection, double pUnitScale, int nSeqNo)
		{
			if (this.m_OnPositionUpdate2Delegate != null)
			{
				this.m_OnPositionUpdate2Delegate(pX, pY, pZ, pOctants, pError, pOctant1, pOctant2, pOctant3, pOctant4, nSection, pUnitScale, nSeqNo);
			}
		}

		public void OnProbeChanged(bool bState, object pStylus, object pFace, object pTemp, object pComp, object pRawX, object pRawY, object pRawZ, object pRawOctants, object pX, object pY, object pZ, object pOctants, object pError, object pOctant1, object pOctant2, object pOctant3, object pOctant4, object pUnitScale)
		{
			if (this.m_OnProbeChangedDelegate != null)
			{
				this.m_OnProbeChangedDelegate(bState, pStylus, pFace, pTemp, pComp, pRawX, pRawY, pRawZ, pRawOctants, pX, pY, pZ, pOctants, pError, pOctant1, pOctant2, pOctant3, pOctant4, pUnitScale);
			}
		}

		public void OnRawDeviceUpdate(int dHandle, int nSeqNo, object pPanAngle, object pTiltAngle, double pRange, object pTemp1, object pTemp2, int lTimeStamp, int nFlagPanTilt, object pOctant1B, object pOctant2B, object pOctant3B, object pOctant4B, object pOctant1FC, object pOctant2FC, object pOctant3FC, object pOctant4FC, int nTypeOfPan, int nTypeOfTilt, object pTempComp, object pSerialNo)
		{
			if (this.m_OnRawDeviceUpdateDelegate != null)
			{
				this.m_OnRawDeviceUpdateDelegate(dHandle, nSeqNo, pPanAngle, pTiltAngle, pRange, pTemp1, pTemp2, lTimeStamp, nFlagPanTilt, pOctant1B, pOctant2B, pOctant3B, pOctant4B, pOctant1FC, pOctant2FC, pOctant3FC, pOctant4FC, nTypeOfPan, nTypeOfTilt, pTempComp, pSerialNo);
			}
		}

		/// <summary>
		/// The handler may rewrite fscale, and the new value flows back through the ref parameter.
		/// </summary>
		public void OnUnitScaleChanged(ref double fscale)
		{
			if (this.m_OnUnitScaleChangedDelegate != null)
			{
				this.m_OnUnitScaleChangedDelegate(ref fscale);
			}
		}

		/// <summary>
		/// Internal, so only this assembly creates helpers; the assignments restate the field
		/// defaults.
		/// </summary>
		internal _IFAROExtendedConnectPointEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_OnServerMessageDelegate = null;
			this.m_OnEndStopChangedDelegate = null;
			this.m_OnReferenceChangedDelegate = null;
			this.m_OnEndStressChangedDelegate = null;
			this.m_OnPositionUpdate2Delegate = null;
			this.m_OnProbeChangedDelegate = null;
			this.m_OnRawDeviceUpdateDelegate = null;
			this.m_OnUnitScaleChangedDelegate = null;
		}
	}
}
