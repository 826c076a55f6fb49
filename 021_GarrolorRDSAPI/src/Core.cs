using System;
using System.Collections.Generic;
using Garrolor.RDS_API;

namespace Garrolor.RDS_API
{
	/// <summary>
	/// @internal
	/// 	Core class of the API.
	/// 	It's responsible for:
	/// 	- Authentication on connection.
	/// 	- Communication with the API: we register as a subscriber of the service to exchange messages.
	/// 	- Requests dispatch to the service.
	/// 	- Chunk dispatch to the extension (DLL, process).
	/// @endinternal
	/// </summary>
	class Core : ICore, IListener
	{
		//============================================================================
		// Variables definition 
		//============================================================================

		// "authKey" constant to tell the driver to use "the default authentication key"
		static byte[] AuthenticationKey = new byte[8]; 

		#region internal_vars_and_structs

		// Messages are numbered, that is how many have been received thus far
		internal uint m_uiNumberOfMessagesReceived;

		// Date time of the last succeeded connection
		internal DateTime m_stConnectionDateTime;

		// Date time of the last received message
		internal DateTime m_stLastMessageDateTime;
		
		#endregion
		

		#region private_vars

		// Product connection state.
		// There are two possible connection kinds: 
		//   - Using the RDS service on the local machine
		//   - Using RDS_Extension service, we must have a (externally launched) process
		private RDSServiceConnectionKind mConnectionKind;

		// Our concrete implementation of the way this communicates: WinMsgMessenger,
		// which talks to the RDS Server process via window messages
		private IMessenger mMessenger;

		// Event handlers registered per chunk ID
		private Dictionary<eRDSChunkID, IRdsEventHandler> mEventHandlerTable;

		// Handler used when no handler is registered for a chunk ID
		private IRdsEventHandler mDefaultHandler;

		#endregion

		#region ctor_dtor

		/// <summary>
		/// Default constructor
		/// Internal initialisations
		/// </summary>
		public Core()
		{
			// The way we're going to communicate with the RDS Server, uses messages
			mMessenger = new WinMsgMessenger(this);

			// Default event handler table
			mEventHandlerTable = new Dictionary<eRDSChunkID, IRdsEventHandler>();
			
			// Initialisation
			m_uiNumberOfMessagesReceived = 0;
			// Cleared again whenever the server becomes unavailable, so a reconnect never carries
			// the previous session's value unless it is set again before Connect.
			m_uiExtendedData = 0;
		}

		#endregion

		#region RDS service management


		/// <summary>
		/// Start the API
		/// </summary>
		/// <param name="connectionKind">Connection kind</param>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode Start(RDSServiceConnectionKind connectionKind)
		{
			// Stored before the messenger starts, because Connect reads it to choose between the
			// service and the Extension connect chunk.
			mConnectionKind = connectionKind;
			// Start only starts the messenger and always reports OK; the connection itself is made
			// later by Connect, when the server is reported available.
			mMessenger.Start();
			
			return eRDSReturnCode.RDS_RC_OK;
		}

		/// <summary>
		/// Stop the API
		/// </summary>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode Stop()
		{
			mMessenger.Stop();
			return eRDSReturnCode.RDS_RC_OK;
		}

		#endregion

		#region sending data

		/// <summary>
		/// Compose and send a request to the RDS service
		/// </summary>
		/// <param name="ChunkID">RDS Chunk to be sent</param>
		/// <param name="Arg1">One managed structure which will be copied </param>
		/// <param name="lChunkParameter1">Parameter 1 of the chunk</param>
		/// <param name="lChunkParameter2">Parameter 2 of the chunk</param>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode SendRequest(eRDSChunkID ChunkID, in object Arg1, int lChunkParameter1, int lChunkParameter2)
		{
			sRDSChunk stRDSChunk = new sRDSChunk();

			// Chunk initialisation
			stRDSChunk.ChunkID = ChunkID;
			stRDSChunk.Parameter1 = lChunkParameter1;
			stRDSChunk.Parameter2 = lChunkParameter2;
			// The 16 reserved bytes go out zeroed; a fresh byte array is already all zero, so
			// Initialize adds nothing for a byte array.
			stRDSChunk.Reserved = new byte[16];
			stRDSChunk.Reserved.Initialize();

			// Send this authenticated Win message
			return mMessenger.RDS_SendStructs(in stRDSChunk, in Arg1);
		}

		/// <summary>
		/// Compose and send a request to the RDS service
		/// </summary>
		/// <param name="ChunkID">RDS Chunk to be sent</param>
		/// <param name="Arg1">The byte array which will be copied </param>
		/// <param name="lChunkParameter1">Parameter 1 of the chunk</param>
		/// <param name="lChunkParameter2">Parameter 2 of the chunk</param>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode SendRequest(eRDSChunkID ChunkID, in byte[] Arg1, int lChunkParameter1, int lChunkParameter2)
		{
			sRDSChunk stRDSChunk = new sRDSChunk();

			// Chunk initialisation
			stRDSChunk.ChunkID = ChunkID;
			stRDSChunk.Parameter1 = lChunkParameter1;
			stRDSChunk.Parameter2 = lChunkParameter2;
			stRDSChunk.Reserved = new byte[16];
			stRDSChunk.Reserved.Initialize();

			// Send this authenticated binary message
			return mMessenger.RDS_SendBinary(in stRDSChunk, in Arg1);
		}

		/// <summary>
		/// Compose and send a request (including a byte array payload) to the RDS service
		/// </summary>
		/// <param name="ChunkID">RDS Chunk to be sent</param>
		/// <param name="data">The byte array which will be copied (as the payload of the chunk)</param>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode SendRequest(eRDSChunkID ChunkID, in byte[] data)
		{
			// Forwards with both chunk parameters set to zero.
			return SendRequest(ChunkID, data, 0, 0);
		}

		/// <summary>
		/// Compose and send a request to the RDS service
		/// </summary>
		/// <param name="chunkID">RDS Chunk to be sent</param>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode SendRequest(eRDSChunkID chunkID)
		{
			// A bare object stands for "no payload": the struct overload is reused, so the chunk
			// still goes out with both parameters at zero.
			object nullPayload = new object();

			return SendRequest(chunkID, nullPayload, 0, 0);
		}

		#endregion

		#region public_interface


		// Event handlers / handlers table management
		public void RegisterEventHandler(eRDSChunkID chunkId, IRdsEventHandler eventHandler)
		{
			// A chunk ID can have only one handler; registering a second one throws instead of
			// replacing the first, so call ClearAllEventHandlers before re-registering.
			if (mEventHandlerTable.ContainsKey(chunkId))
			{
				throw new EventHandlerAlreadyRegisteredException(chunkId);
			}
			mEventHandlerTable.Add(chunkId, eventHandler);
		}

		public void ClearAllEventHandlers()
		{
			// The default handler is kept; only the per-chunk entries are removed.
			mEventHandlerTable.Clear();
		}

		public IRdsEventHandler DefaultEventHandler
		{
			set
			{
				// Write-only; null means unhandled chunks are dropped silently.
				mDefaultHandler = value;
			}
		}

		// Statistics
		public Statistics CoreStatistics
		{
			get
			{
				return mMessenger.MessengerStatistics;
			}
		}

		// Extended data data send to the RDS WhenConnection
		// This data will be usable at any time by RDS in his ConnectionList
		// But we may imagine initialize it at Login (ex: Socket Number opened)
		// But can be changed at any time, so we have to define  extended option for RDS server
		internal uint m_uiExtendedData;

		// logorder aka logical order Disconnect
		public eRDSReturnCode Disconnect()
		{
			// Be sure RDS server is ok else don't waste time
			// In any case, RDS server may be disconnected !!
			// in this case, client don't really need to send disconnect (and it would fail)
			eRDSReturnCode ret = eRDSReturnCode.RDS_RC_OK;
			// When the server is not available, no disconnect is sent, no event is raised and OK
			// is returned.
			if (mMessenger.IsServerAvailable())
			{
				// Suspended before the disconnect request is sent, so IsConnected reports false
				// from here on even if the send fails.
				mMessenger.Suspend();

				ret = SendRequest(eRDSChunkID.RDS_AUTOMGR_DISCONNECT); // we want to end really our application naturally
                
				// Raised whatever the send returned.
				OnDisconnectedFromServerEvent?.Invoke();
			}
			return ret;
		}


		public bool IsConnected()
		{
			// Connected means all three at once: the server is reachable, the messenger has
			// started, and it is not suspended (Disconnect suspends it and a successful Connect
			// resumes it).
			return IsServiceAvailable() && HasStarted() && !mMessenger.IsSuspended();
		}


		public bool IsServiceAvailable()
		{
			return mMessenger.IsServerAvailable();
		}


		public bool HasStarted()
		{
			return (mMessenger.HasStarted());
		}


		public event CoreInternalEventHandler OnServerAvailableEvent;
		public event CoreInternalEventHandler OnServerDownEvent;
		public event CoreInternalEventHandler OnConnectedToServerEvent;
		public event CoreInternalEventHandler OnDisconnectedFromServerEvent;

		#endregion

		#region internal functions

		/// <summary>
		/// Connect to the RDS service
		/// </summary>
		/// <returns>
		///		Value: Description
		///		eRDSReturnCode.RDS_RC_OK : OK
		///		Other : See eRDSReturnCode
		///	</returns>
		public eRDSReturnCode Connect()
		{
			sRDSConnect stConnect = new sRDSConnect();
			byte[] CryptData = new byte[8];
			byte[] pOut = new byte[8];
			
			// Get time
			DateTime stNowConnect = DateTime.Now;

			// Init Crypted Datas
			CryptData[0] = (byte)stNowConnect.Day;
			// The token is built from day, month, hour and minute only, so it is valid only while
			// the server's clock agrees to the minute. Each value fits in one byte: day 1-31,
			// month 1-12, hour 0-23, minute 0-59.
			CryptData[1] = (byte)stNowConnect.Month;
			CryptData[2] = (byte)stNowConnect.Hour;
			CryptData[3] = (byte)stNowConnect.Minute;
			CryptData[4] = 0;
			CryptData[5] = 0;
			CryptData[6] = 0;
			CryptData[7] = 0; // Not used !!

			// Crypt (encrypt) the byte sequence to include in the Authentication Value of the RDSConnect structure
			D3Des objCD = new D3Des();
			// AuthenticationKey is never assigned in this class, so the token is encrypted with
			// the 8-byte array as allocated.
			objCD.SetKey( ref AuthenticationKey, D3Des.eDESMode.DESM_ENCRYPTION );
			objCD.Compute(ref CryptData,ref pOut);

			// Prepare connection
			stConnect.AuthenticationValue = pOut;

			// Sends whatever extended data is set at this moment; it is zero after construction or
			// after the server goes down.
			stConnect.ExtendedData = m_uiExtendedData;

			//We use Unicode Charset
			stConnect.UnicodeCharset = true;

			// Let the RDS server know which version of the API this external process is using .
			// This may be a problem if ever RDS is updated to a newer level than the external process.
			stConnect.RDSAPIVersion = 101056512u;
		    
			// initialize all reserved bytes to zero
			stConnect.Reserved = new byte[252];
			// The connect structure always carries 252 zeroed reserved bytes.
			stConnect.Reserved.Initialize();

			// Select connection type :
			eRDSChunkID connection_type =
				(mConnectionKind == RDSServiceConnectionKind.RDS_SERVER_CONNECTION) ?
				eRDSChunkID.RDS_AUTOMGR_CONNECT :                                       // Option 1 : we connect to the service
				eRDSChunkID.RDS_AUTOMGR_EXTENSION_CONNECT;                              // Option 2 : we connect to the Extension service

			// Call the Old generic send request function with the payload :
			eRDSReturnCode ret = SendRequest(
				connection_type,
				stConnect,
				System.Runtime.InteropServices.Marshal.SizeOf(typeof(sRDSConnect)),
				0);

			// Save succeed connection time
			if (ret == eRDSReturnCode.RDS_RC_OK)
			{
				// Save the connection date time
				m_stConnectionDateTime = stNowConnect;
				// Resumed only on success, which undoes the Suspend done by Disconnect.
				mMessenger.Resume();
			}

			// Raised even when the connect request failed; check the returned code rather than
			// relying on this event alone.
			OnConnectedToServerEvent?.Invoke();
			return ret;
		}

		// Optional callback defined in the IListener interface
		public void OnMessageDispatch(ref byte[] rawData)
		{
			// Increment Number Of Messages
			m_uiNumberOfMessagesReceived++;

			// Save last message recepetion time (not necessary the valid connection time)
			m_stLastMessageDateTime = DateTime.Now;

			// Conversion de l'objet d'origine sérialisé (donc données brut : tableau de bytes) en objet manipulable (d'un struct c# pur type sRDSChunk)
			sRDSChunk stReceivedChunk = (sRDSChunk)RawSerializer.RawDeserialize(rawData, typeof(sRDSChunk));
			// Récupération de la position de la payload
			int chunkSize = System.Runtime.InteropServices.Marshal.SizeOf(stReceivedChunk);

			// An error chunk carries the ID of the request it answers
			eRDSChunkID eid = (stReceivedChunk.ChunkID == eRDSChunkID.RDS_AUTOMGR_ERROR) ?
				(eRDSChunkID)(stReceivedChunk.Parameter1) :
				stReceivedChunk.ChunkID;

			// Built-in treatment : Server Down
			if (eid == eRDSChunkID.RDS_AUTOMGR_SERVERDOWN)
			{
				// Server down is handled here before any handler lookup, so a handler registered
				// for this ID never runs. Because error chunks are remapped through Parameter1
				// above, an error that answers this ID takes the same path.
				OnInternalServerDown();
				return;
			}

			// Retrieve the appropriate event handler if registered
			IRdsEventHandler eventHandler;
			// The lookup uses the remapped ID, so an error reply reaches the handler registered
			// for the request it answers, and that handler still sees the original error chunk.
			eventHandler = (mEventHandlerTable.ContainsKey(eid))
				? mEventHandlerTable[eid]
				: mDefaultHandler;

			// Some message types may not need a handler and will be discarded
			if (eventHandler == null)
			{
				return;
			}

			// chunkSize is the marshalled size of the chunk header, so handlers read their payload
			// starting at this offset in rawData.
			eventHandler.Execute(ref stReceivedChunk, ref rawData, chunkSize);
		}

		public void OnInternalServerAvailable()
		{
            OnServerAvailableEvent?.Invoke();
			// Every time the server becomes available, a connect is attempted; a failed attempt is
			// handled exactly like the server going down.
			if (Connect() != eRDSReturnCode.RDS_RC_OK)
			{
				OnServerUnavailable();
			}
			
		}
		public void OnInternalServerDown()
		{
			OnServerUnavailable();
		}

		private void OnServerUnavailable()
		{
			// Reset Connection datas
			m_stConnectionDateTime = DateTime.MinValue;
			// Clears all connection state, including the extended data, before OnServerDownEvent
			// is raised, so subscribers to that event already see the reset values.
			m_stLastMessageDateTime = DateTime.MinValue;
			m_uiNumberOfMessagesReceived = 0;
			m_uiExtendedData = 0;
			
            OnServerDownEvent?.Invoke();
		}
		
		#endregion //internal functions
	}//Class 
}//NameSpace
