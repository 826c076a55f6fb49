/*
 * Wraps a connection to an RDS service held in a static ICore: public methods build a request
 * struct, a serialized buffer or a bare chunk ID and pass it to ApiCore.SendRequest, nearly all of
 * them only while ApiCore.IsConnected() is true. Incoming chunks are routed by eRDSChunkID to the
 * handlers that RegisterEventHandlers installs. Start installs them before starting the core, and
 * Stop and StopAsync clear them after stopping it. Those handlers decode the payload and raise the
 * public events, and most events get a virtual default handler in the constructor that only writes
 * a console trace. The latest arm and probe are kept in static fields. Scanner decode times build
 * up in counters that a periodic timer prints and resets while DisplayStats is on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Action = System.Action;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using Garrolor.RDS_API.DcScript;
using Garrolor.RDS_API.Wrtl;
using Garrolor.RDS_API.Display;
using System.Threading.Tasks;

namespace Garrolor.RDS_API
{
	/// <summary>
	/// One instance owns three sub-clients built on the shared core and exposes both request
	/// methods and notification events. Subclasses can replace the default console-trace behaviour
	/// by overriding the virtual On... methods, because the constructor subscribes those virtual
	/// methods to their events.
	/// </summary>
	public class cRDS_API
	{
		// API variables
		private DcScript.Client DcScriptClient;
		/// <summary>
		/// The Display, DcScript and Wrtl clients are each exposed through command and observer
		/// interface properties further down, so callers reach them only through those views.
		/// </summary>
		private Display.Client DisplayClient;
		private Wrtl.Client WrtlClient;
		/// <summary>
		/// Decode-time statistics in Stopwatch ticks. The minimum starts at Int64.MaxValue and the
		/// maximum at Int64.MinValue, so the first measured sample replaces both;
		/// OnDisplayStateTimerTick puts these sentinels back after each report.
		/// </summary>
		private long tmsum = 0, tmmin = Int64.MaxValue, tmmax = Int64.MinValue;
		/// <summary>
		/// Number of scanner chunks timed since the last statistics report. The average is only
		/// computed when this is above zero, so it never divides by zero.
		/// </summary>
		private int icounttimer = 0;
		/// <summary>
		/// Created without a due time in the constructor, so it stays idle until the DisplayStats
		/// setter gives it the 2000 ms interval.
		/// </summary>
		internal Timer mDisplayStateTimer;
		private const int kDisplayStatsIntervalInMs = 2000;
		/// <summary>
		/// Static and reassigned by every constructor call, so all instances, and the static
		/// IsServerAvailable property, use whichever core was created last.
		/// </summary>
		internal static ICore ApiCore;
		internal bool DoShowDisplayStats;
		/// <summary>
		/// The latest position whose event flags carried the reliable bit, and below it the latest
		/// one without it. OnPositionChunk writes each incoming position into exactly one of the
		/// two.
		/// </summary>
		private sRDSPosition CurrentReliablePos;
		private sRDSPosition CurrentUnreliablePos;
		private bool IsCurrentPosReliable;
		/// <summary>
		/// Shared by the scanner and tile chunk handlers, each of which resets and restarts it
		/// before timing its own decode.
		/// </summary>
		Stopwatch stopWatch;
		/// <summary>
		/// Static, so the last arm and probe received by any instance are visible to the
		/// CurrentArm, CurrentProbe and IsArmConnected properties of every instance.
		/// </summary>
		static sRDSArm m_CurrentArm;
		static sRDSProbe m_CurrentProbe;
		/// <summary>
		/// Set after the first probe chunk has been handled and never cleared again by the code
		/// here.
		/// </summary>
		static bool m_bIsFirstProbeReceived;
		/// <summary>
		/// Guards RegisterEventHandlers so repeated Start calls do not register the chunk handlers
		/// twice; UnregisterEventHandlers clears it.
		/// </summary>
		private bool m_areEventsHandlersRegistered;
		internal RDSServiceConnectionKind m_ConnectionKind = RDSServiceConnectionKind.eRDS_DataServices; //Set form legacy api to the data service connection by default;

		/// <summary>
		/// Reads the first eight bytes as a little-endian unsigned value: byte i is shifted left by
		/// 8*i bits. For example, bytes 01 02 00 00 00 00 00 00 give 0x0201, which is 513. An array
		/// shorter than eight bytes throws IndexOutOfRangeException.
		/// </summary>
		ulong ConvertBytesToUlong(ref byte[] srcArray)
		{
			ulong result = 0;

			for (int i = 0; i < 8; ++i)
			{
				// Addition is enough here because each byte lands in its own 8-bit lane, so no two
				// terms overlap.
				result += (ulong)srcArray[i] << (i * 8);
			}

			return result;
		}

		/// <summary>
		/// Converts a Win32-style SYSTEMTIME into a DateTime with millisecond precision. Any year
		/// before 1970 is clamped to midnight on 1 January 1970, and all other fields are then
		/// ignored.
		/// </summary>
		public static System.DateTime DateTimeFromSystemTime(SYSTEMTIME system_time)
		{
			System.DateTime cppTime;

			if (system_time.Year < 1970)
			{   
				cppTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
			}
			else
			{
				cppTime = new System.DateTime(system_time.Year, system_time.Month, system_time.Day, system_time.Hour, system_time.Minute, system_time.Second);
				// Milliseconds are added afterwards because the six-field DateTime constructor
				// used above has no millisecond argument. For example, 12:00:05 with 250 ms
				// becomes 12:00:05.250.
				cppTime = cppTime.AddMilliseconds(system_time.MilliSeconds);
			}

			return cppTime;
		}

		/// <summary>
		/// Inverse of DateTimeFromSystemTime, except that the time is truncated to whole seconds,
		/// so a round trip drops the milliseconds. Years before 1970 become 1 January 1970 with the
		/// hour, minute and second left at their default of zero.
		/// </summary>
		public static SYSTEMTIME SystemTimeFromDateTime(System.DateTime date_time) 
		{
			SYSTEMTIME result = new SYSTEMTIME();

			// The casts to short are safe for any DateTime year, since DateTime years run from 1
			// to 9999.
			if( date_time.Year < 1970)
			{   
				result.Year = 1970;
				result.Month = 1;
				result.Day = 1;
			}
			else
			{
				result.Year = (short)date_time.Year;
				result.Month = (short)date_time.Month;
				result.Day = (short)date_time.Day;
				result.Hour = (short)date_time.Hour;
				result.Minute = (short)date_time.Minute;
				result.Second = (short)date_time.Second;
				// Explicitly zero: sub-second precision is dropped, so 10:15:30.750 is sent as
				// 10:15:30.000.
				result.MilliSeconds = 0;
			}

			return result;
		}

		/// <summary>
		/// Returns the SHA-256 digest of the UTF-8 bytes of value as 64 lowercase hexadecimal
		/// characters. The empty string still hashes to a full 64-character result.
		/// </summary>
		public static string Sha256_hash(string value) 
		{
			var sb = new System.Text.StringBuilder();

			using (var hash = System.Security.Cryptography.SHA256.Create())
			{
				System.Text.Encoding enc = System.Text.Encoding.UTF8;
				byte[] result = hash.ComputeHash(enc.GetBytes(value));

				// The "x2" format writes each byte as exactly two lowercase hex digits with a
				// leading zero, so 0x0A becomes "0a" and the output length is always twice the
				// digest length.
				foreach (byte b in result)
					sb.Append(b.ToString("x2"));
			}

			return sb.ToString();
		}




		/// <summary>
		/// Maps a raw integer from a chunk parameter onto eRDSReturnCode. Any value that is not a
		/// defined member becomes eCOMMON_FAILURE, so handlers never receive an undefined enum
		/// value. The result handlers below pass chunk.Parameter2 through this method.
		/// </summary>
		public static eRDSReturnCode GetValidRdsReturnCode(int code)
		{
			eRDSReturnCode retCode = eRDSReturnCode.eCOMMON_FAILURE;

			if (Enum.IsDefined(typeof(eRDSReturnCode), code))
				retCode = (eRDSReturnCode)code;

			return retCode;
		}

		/// <summary>
		/// Delegates the lookup of the text to Tools.GetRDSAPIErrorDescription.
		/// </summary>
		public static string GetRdsApiErrorDescription(eRDSReturnCode code)
		{
			return Tools.GetRDSAPIErrorDescription(code);
		}

		public delegate void ServerUpEventHandler();
		public event ServerUpEventHandler OnServerUpEvent;
		/// <summary>
		/// Default handler subscribed in the constructor. Like the other virtual On... methods in
		/// this class, it only writes to the console when DisplayStats is on, so a subclass
		/// override is where real handling goes. Because the subscription binds the virtual method,
		/// the override runs instead of this body.
		/// </summary>
		public virtual void OnServerUp()
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnServerUp");
		}

		public delegate void ServerDownEventHandler();
		public event ServerDownEventHandler OnServerDownEvent;
		public virtual void OnServerDown()
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnServerDown");
		}

		public event InternalErrorEvent OnInternalErrorEvent;
		/// <summary>
		/// Subscribed to OnInternalErrorEvent in the constructor. It receives the error reason and
		/// the chunk ID from the handlers and sub-clients that were given a reference to that
		/// event.
		/// </summary>
		public virtual void OnInternalError( InternalError errorReason, Int32 chunkId)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnDisconnectedFromServer");
		}

		public delegate void OnDisconnectedFromServerEventHandler();
		public event OnDisconnectedFromServerEventHandler OnDisconnectedFromServerEvent;
		public virtual void OnDisconnectedFromServer()
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnDisconnectedFromServer");
		}


		//
		// Return code: Received to the primary measured position for a frame iFrame.
		//
		public delegate void OnPositionReceivedEventHandler(bool bReliablePos, sRDSPosition pos);
		public event OnPositionReceivedEventHandler OnPositionReceivedEvent;
		/// <summary>
		/// bReliablePos mirrors whether the position's event flags carried
		/// RDS_EVENT_POSITION_RELIABLE, as decided in OnPositionChunk.
		/// </summary>
		public virtual void OnPositionReceived(bool bReliablePos, sRDSPosition pos)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnPositionReceived");
		}


		//
		// sRDSProbe returned by API on a regular basis
		//

		public delegate void OnProbeReceivedEventHandler(sRDSProbe probe);
		public event OnProbeReceivedEventHandler OnProbeReceivedEvent;
		/// <summary>
		/// When this is raised from OnProbeChunk, CurrentProbe already holds the new probe, but
		/// IsFirstProbeReceived is still false during the very first call.
		/// </summary>
		public virtual void OnProbeReceived(sRDSProbe probe)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnProbeReceived");
		}

		/// <summary>
		/// Raised by the DeserializeEventHandler registered for ePROBE_DATA_V2, not by a chunk
		/// handler in this class.
		/// </summary>
		public event RdsDeserializeEvent<sRDSGarrolorAvailableProbe> OnProbeDataV2ReceivedEvent;
		public virtual void OnProbeDataV2Received(sRDSGarrolorAvailableProbe probe)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnProbeV2Received");
		}

		//
		// sRDSArm of the arm
		//

		public delegate void OnArmReceivedEventHandler(sRDSArm arm);
		public event OnArmReceivedEventHandler OnArmReceivedEvent;
		public virtual void OnArmReceived(sRDSArm arm)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnArmReceived");
		}


		//
		// Event for Scanner (measurement cloud arrived)
		//
		public delegate void OnScannerReceivedEventHandler(sRDSScannerHeader scannerHeader, sRDSScannerPoint[] scannerPoint);
		public event OnScannerReceivedEventHandler OnScannerReceivedEvent;
		/// <summary>
		/// scannerPoint is null when the header reports zero points, so an override must check for
		/// null before it reads the array.
		/// </summary>
		public virtual void OnScannerReceived(sRDSScannerHeader scannerHeader, sRDSScannerPoint[] scannerPoint)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnScannerReceived");
		}

		//
		// Event for Area-Scanner (profile measurement after insert it into the mesh) data arrived
		//
		
        public delegate void OnTileReceivedEventHandler(sRDSTileHeader tileHeader, sRDSTilePoint[] tilePoint);
		public event OnTileReceivedEventHandler OnTileReceivedEvent;
		/// <summary>
		/// tilePoint holds Width times Height points. The array is empty, not null, when either
		/// dimension is zero.
		/// </summary>
		public virtual void OnTileReceived(sRDSTileHeader tileHeader, sRDSTilePoint[] tilePoint)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnAreaScannerReceived");
		}


		public delegate void OnResultCreateLogFilesEventHandler(eRDSReturnCode returnCode, String filePath);
		public event OnResultCreateLogFilesEventHandler OnResultCreateLogFilesEvent;
		/// <summary>
		/// filePath is the string decoded from the result chunk, and returnCode comes from the
		/// chunk's second parameter.
		/// </summary>
		public virtual void OnResultCreateLogFiles(eRDSReturnCode returnCode, String filePath)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultCreateLogFiles");
		}

		// 
		// OnResultTrackerInitialiseEvent
		// 
		public event RdsSimpleResultEvent OnResultTrackerInitialiseEvent;

		public virtual void OnResultTrackerInitialise(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerInitialise");
		}


		// 
		// OnResultTrackerShowOverviewCameraEvent
		// 
		public event RdsSimpleResultEvent OnResultTrackerShowOverviewCameraEvent;

		public virtual void OnResultTrackerShowOverviewCamera(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerShowOverviewCamera");
		}

		public event RdsDeserializeCollectionResultEvent<sRDSGarrolorAvailableProbe> OnResultGetAvailableProbesV2Event;
		/// <summary>
		/// One of the result events fed by a generic deserializing handler registered in
		/// RegisterEventHandlers; returnCode and probes come from that handler.
		/// </summary>
		public virtual void OnResultGetAvailableProbesV2(eRDSReturnCode returnCode, List<sRDSGarrolorAvailableProbe> probes)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetAvailableProbesV2");
		}

		public event RdsDeserializeResultEvent<sRDSMeasurementStatus> OnResultGetMeasurementStatusEvent;
		public virtual void OnResultGetMeasurementStatus(eRDSReturnCode returnCode, sRDSMeasurementStatus measurementStatus)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetMeasurementStatus");
		}

		public event RdsDeserializeResultEvent<sRDSInstrumentConfig> OnResultGetInstrumentConfigurationEvent;
		public virtual void OnResultGetInstrumentConfiguration(eRDSReturnCode returnCode, sRDSInstrumentConfig config)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetInstrumentConfiguration received");
		}

		public delegate void OnResultGetSettingV2EventHandler(eRDSReturnCode returnCode, sRDSSettingV2 settingV2, ref byte[] payload);
		public event OnResultGetSettingV2EventHandler OnResultGetSettingV2Event;
		/// <summary>
		/// payload holds the bytes that followed the sRDSSettingV2 header in the chunk, or an empty
		/// array when there were none. It is passed by ref, so a handler may replace it.
		/// </summary>
		public virtual void OnResultGetSettingV2(eRDSReturnCode returnCode, sRDSSettingV2 settingV2, ref byte[] payload)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetInstrumentConfiguration received");
		}


		public delegate void OnResultTrackerGetPowerLockUsageEventHandler(eRDSReturnCode returnCode, bool isPowerLockUsed);
		public event OnResultTrackerGetPowerLockUsageEventHandler OnResultTrackerGetPowerLockUsageEvent;
		/// <summary>
		/// isPowerLockUsed is true when the first payload byte of the result chunk is non-zero.
		/// </summary>
		public virtual void OnResultTrackerGetPowerLockUsage(eRDSReturnCode returnCode, bool isPowerLockUsed)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerGetPowerLockUsage received");
		}

		public event RdsDeserializeCollectionResultEvent<sRDSScanningProfile> OnResultGetScanningProfilesEvent;
		public virtual void OnResultGetScanningProfiles(eRDSReturnCode returnCode, List<sRDSScanningProfile> scanningProfiles)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetScanningProfiles received");
		}

		public delegate void OnResultExecuteScriptEventHandler(eRDSReturnCode returnCode, eRDSScriptType scriptType);
		public event OnResultExecuteScriptEventHandler OnResultExecuteScriptEvent;
		/// <summary>
		/// As raised from OnResultExecuteScriptChunk, scriptType is always eCALIBRATE, whatever
		/// script was requested.
		/// </summary>
		public virtual void OnResultExecuteScript(eRDSReturnCode returnCode, eRDSScriptType scriptType)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultExecuteScript received");
		}

		public event RdsSimpleResultEvent OnResultForceProbeEvent;
		/// <summary>
		/// Every method from here to the video-capture and tracker results is a
		/// RdsSimpleResultEvent handler; SimpleResultEventHandler registrations in
		/// RegisterEventHandlers map each result chunk ID onto its event.
		/// </summary>
		public virtual void OnResultForceProbe(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultForceProbe received");
		}

		public event RdsSimpleResultEvent OnResultDisplaySettingsEvent;
		public virtual void OnResultDisplaySettings(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultDisplaySettings received");
		}

		public event RdsSimpleResultEvent OnResultDisplaySetContentV2Event;
		public virtual void OnResultDisplaySetContentV2(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultDisplaySetContentV2 received");
		}

		public event RdsSimpleResultEvent OnResultControlArmRemoteMouseEvent;
		public virtual void OnResultControlArmRemoteMouse(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultControlArmRemoteMouse received");
		}

		public event RdsSimpleResultEvent OnResultControlArmMeasurementStreamEvent;
		public virtual void OnResultControlArmMeasurementStream(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultControlArmMeasurementStream received");
		}

		public event RdsSimpleResultEvent OnResultConfigureSoundOnEventEvent;
		public virtual void OnResultConfigureSoundOnEvent(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultConfigureSoundOnEvent received");
		}

		public event RdsSimpleResultEvent OnResultChangeProbeSelectionEvent;
		public virtual void OnResultChangeProbeSelection(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultChangeProbeSelection received");
		}

		public event RdsSimpleResultEvent OnResultHeadLightOnEvent;
		public virtual void OnResultHeadLightOn(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultHeadLightOn received");
		}

		public event RdsSimpleResultEvent OnResultHeadLightOffEvent;
		public virtual void OnResultHeadLightOff(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultHeadLightOff received");
		}

		public event RdsSimpleResultEvent OnResultGetProbeDataEvent;
		public virtual void OnResultGetProbeData(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetProbeData received");
		}

		public event RdsDeserializeResultEvent<sRDSGarrolorAvailableProbe> OnResultGetProbeDataV2Event;
		public virtual void OnResultGetProbeDataV2(eRDSReturnCode returnCode, sRDSGarrolorAvailableProbe probe)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetProbeDataV2 received");
		}

		public event RdsSimpleResultEvent OnResultOnPlayMelodyEvent;
		public virtual void OnResultOnPlayMelody(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultOnPlayMelody received");
		}

		public event RdsSimpleResultEvent OnResultResetArmEncodersEvent;
		public virtual void OnResultResetArmEncoders(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultResetArmEncoders received");
		}

		public event RdsSimpleResultEvent OnResultResetTriggerCounterEvent;
		public virtual void OnResultResetTriggerCounter(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultResetTriggerCounter received");
		}

		public event RdsSimpleResultEvent OnResultUpdateSettingEvent;
		public virtual void OnResultUpdateSetting(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultUpdateSetting received");
		}

		public event RdsSimpleResultEvent OnResultUpdateSettingV2Event;
		public virtual void OnResultUpdateSettingV2(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultUpdateSettingV2 received");
		}
		
		public event RdsSimpleResultEvent OnResultVideoCaptureStartEvent;
		public virtual void OnResultVideoCaptureStart(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultVideoCaptureStart received");
		}

		public event RdsSimpleResultEvent OnResultVideoCaptureStopEvent;
		public virtual void OnResultVideoCaptureStop(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultVideoCaptureStop received");
		}

		public event RdsSimpleResultEvent OnResultVideoCaptureSubscribeEvent;
		public virtual void OnResultVideoCaptureSubscribe(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultVideoCaptureSubscribe received");
		}

		public event RdsSimpleResultEvent OnResultVideoCaptureUnsubscribeEvent;
		public virtual void OnResultVideoCaptureUnsubscribe(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultVideoCaptureUnsubscribe received");
		}

		public event RdsSimpleResultEvent OnResultVideoCaptureCaptureFrameEvent;
		public virtual void OnResultVideoCaptureCaptureFrame(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultVideoCaptureCaptureFrame received");
		}

		public event RdsSimpleResultEvent OnResultStartMeasurementEvent;
		public virtual void OnResultStartMeasurement(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultStartMeasurement received");
		}

		public event RdsSimpleResultEvent OnResultStopMeasurementEvent;
		public virtual void OnResultStopMeasurement(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultStopMeasurement received");
		}

		public event RdsSimpleResultEvent OnResultConfigureInstrumentEvent;
		public virtual void OnResultConfigureInstrument(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultConfigureInstrument received");
		}

		public event RdsSimpleResultEvent OnResultRestartInstrumentConnectionEvent;
		public virtual void OnResultRestartInstrumentConnection(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultRestartInstrumentConnection received");
		}

		public event RdsSimpleResultEvent OnResultSetScanningProfileEvent;
		public virtual void OnResultSetScanningProfile(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultSetScanningProfile received");
		}

		public event RdsSimpleResultEvent OnResultTrackerGetPrismPositionEvent;
		public virtual void OnResultTrackerGetPrismPosition(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerGetPrismPosition received");
		}

		public event RdsSimpleResultEvent OnResultTrackerGoAndMeasureEvent;
		public virtual void OnResultTrackerGoAndMeasure(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerGoAndMeasure received");
		}

		public event RdsSimpleResultEvent OnResultTrackerPositionToTargetEvent;
		public event RdsDeserializeCollectionResultEvent<sRDSTransformation> OnResultTrackerGetFaceToTipTransformationEvent;
		public virtual void OnResultTrackerPositionToTarget(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerPositionToTarget received");
		}
		public virtual void OnResultTrackerGetFaceToTipTransformation(eRDSReturnCode returnCode, List<sRDSTransformation> transformation)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerGetFaceToTipTransformation received");
		}

		public event RdsSimpleResultEvent OnResultTrackerSelectTargetEvent;
		public virtual void OnResultTrackerSelectTarget(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerSelectTarget received");
		}

		public event RdsSimpleResultEvent OnResultTrackerSetMeasurementProfileEvent;
		public virtual void OnResultTrackerSetMeasurementProfile(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerSetMeasurementProfile received");
		}

		public delegate void OnResultDiscoverTrackersEventHandler(eRDSReturnCode returnCode, ref sRDSDiscoverTrackers[] trackers);
		public event OnResultDiscoverTrackersEventHandler OnResultDiscoverTrackersEvent;
		/// <summary>
		/// trackers is the array decoded from the result chunk and is passed by ref, so a handler
		/// may replace it.
		/// </summary>
		public virtual void OnResultDiscoverTrackers(eRDSReturnCode returnCode, ref sRDSDiscoverTrackers[] trackers)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultDiscoverTrackers received");
		}

		public delegate void OnResultGetSettingEventHandler(eRDSReturnCode returnCode, sRDSSetting setting);
		public event OnResultGetSettingEventHandler OnResultGetSettingEvent;
		public virtual void OnResultGetSetting(eRDSReturnCode returnCode, sRDSSetting setting)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetSetting received");
		}

		public delegate void OnResultGetAvailableProbesV1AsyncEventHandler(eRDSReturnCode returnCode, ref sRDSProbe[] probes);
		public event OnResultGetAvailableProbesV1AsyncEventHandler OnResultGetAvailableProbesV1AsyncEvent;
		/// <summary>
		/// Result of the V1 probe list request that GetAvailableProbes sends; probes are decoded as
		/// a raw sRDSProbe array in OnResultGetAvailableProbesChunk.
		/// </summary>
		public virtual void OnResultGetAvailableProbesV1Async(eRDSReturnCode returnCode, ref sRDSProbe[] probes)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetAvailableProbesV1Async received");
		}

		public delegate void OnResultShowHideAgentEventHandler(eRDSReturnCode returnCode, bool agentShownNotHidden);
		public event OnResultShowHideAgentEventHandler OnResultShowHideAgentEvent;
		/// <summary>
		/// agentShownNotHidden is true when the first payload byte of the result chunk is non-zero.
		/// </summary>
		public virtual void OnResultShowHideAgent(eRDSReturnCode returnCode, bool agentShownNotHidden)
		{
			if (DoShowDisplayStats) Console.WriteLine("OnResultShowHideAgent received");
		}



		public event RdsSimpleResultEvent OnResultTrackerUsePowerlockEvent;
		public virtual void OnResultTrackerUsePowerlock(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultTrackerUsePowerlock received");
		}

		public event RdsSimpleResultEvent OnResultGetInstrumentDataEvent;
		public virtual void OnResultGetInstrumentData(eRDSReturnCode returnCode)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnResultGetInstrumentData received");
		}

		/// <summary>
		/// The constructor attaches no default handler to this event or to
		/// OnResultGetUserLevelEvent, so both stay null until a caller subscribes, and the
		/// registered handlers then raise nothing.
		/// </summary>
		public event RdsSimpleResultEvent OnResultSetUserLevelEvent;

		public delegate void ResultGetUserLevelEvent(eRDSReturnCode returnCode, eUserLevel userLevel);
		public event ResultGetUserLevelEvent OnResultGetUserLevelEvent;


		public delegate void OnVideoCaptureFrameReceivedEventHandler(sRDSVideoCaptureFrame videoFrame);
		public event OnVideoCaptureFrameReceivedEventHandler OnVideoCaptureFrameReceivedEvent;
		/// <summary>
		/// Raised by OnVideoCaptureFrameChunk once per eVIDEO_CAPTURE_FRAME chunk, after the
		/// fixed-size frame struct has been decoded.
		/// </summary>
		public virtual void OnVideoCaptureFrameReceived(sRDSVideoCaptureFrame videoFrame)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnVideoCaptureFrameReceived");
		}

		public delegate void OnDisplayNotificationHandler(eRDSDisplayOwnership owner);
		public event OnDisplayNotificationHandler OnDisplayNotificationReceivedEvent;
		/// <summary>
		/// Protected, unlike the other defaults, so only subclasses can override or call it; the
		/// constructor still subscribes it to the public event.
		/// </summary>
		protected virtual void OnDisplayNotificationReceived(eRDSDisplayOwnership owner)
		{
			if (DoShowDisplayStats)
				Console.WriteLine(string.Format("OnDisplayNotificationReceived {0}", owner));
		}

		public event RdsDeserializeEvent<sRDSLogbookEntry> OnLogBookMessageEvent;
		public virtual void OnLogBookMessage(sRDSLogbookEntry logBookEntry)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnLogBookMessage received");
		}

		public event RdsDeserializeEvent<sRDSInstrumentConfig> OnInstrumentConfigurationDataEvent;
		public virtual void OnInstrumentConfigurationData(sRDSInstrumentConfig instrumentConfig)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnInstrumentConfigurationData received");
		}

		public event RdsDeserializeCollectionEvent<sRDSScanningProfile> OnScanningProfilesEvent;
		public virtual void OnScanningProfiles(List<sRDSScanningProfile> scanningProfiles)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnScanningProfiles received");
		}

		public delegate void OnPowerLockDataEventHandler(bool powerlockEnabled);
		public event OnPowerLockDataEventHandler OnPowerLockDataEvent;
		/// <summary>
		/// powerlockEnabled is true only when the chunk's first parameter equals 1; any other value
		/// reports false.
		/// </summary>
		public virtual void OnPowerLockData(bool powerlockEnabled)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnPowerLockData received");
		}

		public event RdsDeserializeCollectionEvent<sRDSGarrolorAvailableProbe> OnAvailableProbesEvent;
		public virtual void OnAvailableProbes(List<sRDSGarrolorAvailableProbe> probes)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnAvailableProbes received");
		}

		public event RdsDeserializeEvent<sRDSMeasurementStatus> OnMeasurementStatusEvent;
		public virtual void OnMeasurementStatus(sRDSMeasurementStatus measurementStatus)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnMeasurementStatus received");
		}

		public event RdsDeserializeEvent<sRDSTriggerEvent> OnTriggerEventEvent;
		public virtual void OnTriggerEvent(sRDSTriggerEvent triggerEvent)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnTriggerEvent received");
		}

		public delegate void OnReferenceDataEventHandler(sRDSReference reference);
		public event OnReferenceDataEventHandler OnReferenceDataEvent;
		public virtual void OnReferenceData(sRDSReference reference)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnReferenceData received");
		}

		public delegate void AllEnvironmentalSensorsEvent(sRDSAllEnvironmentalSensors environmentalSensors);
		public event AllEnvironmentalSensorsEvent OnAllEnvironmentalSensorsEvent;
		public virtual void OnAllEnvironmentalSensors(sRDSAllEnvironmentalSensors environmentalSensors)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("OnAllEnvironmentalSensors received");
		}

		/// <summary>
		/// No default handler is attached, so the SimpleEventHandler registered for
		/// eINSTRUMENT_READY_EVENT raises nothing until a caller subscribes.
		/// </summary>
		public event RdsSimpleEvent OnInstrumentReadyEvent;

		/// <summary>
		/// RegisterEventHandlers wraps this event in the core's default handler, so chunks whose
		/// IDs have no registered handler are expected to reach OnUnexpectedEvent.
		/// </summary>
		public event RdsUnexpectedEvent OnUnexepctedEventEvent;
		public virtual void OnUnexpectedEvent(String text)
		{
			if (DoShowDisplayStats)
				Console.WriteLine("Unexpected event received: " + text);
		}

		/// <summary>
		/// Each pair of properties hands out the same client object through different interfaces,
		/// so commands and observers share state inside one client.
		/// </summary>
		public DcScript.ICommands DcScriptCommands => DcScriptClient;
		public DcScript.IObserver DcScriptObserver => DcScriptClient;
		public Display.ICommands DisplayCommands => DisplayClient;
		public Display.IObserver DisplayObserver => DisplayClient;
		public Display.ITouchScreenObserver DisplayTouchScreenObserver => DisplayClient;
		public Wrtl.ICommands WrtlCommands => WrtlClient;
		public Wrtl.IObserver WrtlObserver => WrtlClient;

		/// <summary>
		/// The order matters: the core must exist before the three clients, which take it as a
		/// constructor argument. The core's connection events are hooked here, but chunk handlers
		/// are installed only later by Start.
		/// </summary>
		public cRDS_API()
		{
			// Init Event handlers
			ApiCore = new Core();
			// Each client gets the same core and a reference to the internal-error event field of
			// this instance.
			DcScriptClient = new DcScript.Client(ApiCore, ref OnInternalErrorEvent);
			DisplayClient = new Display.Client(ApiCore, ref OnInternalErrorEvent);
			WrtlClient = new Wrtl.Client(ApiCore, ref OnInternalErrorEvent);
			// The single-argument Timer constructor leaves the timer stopped; nothing calls
			// OnDisplayStateTimerTick until DisplayStats is set to true.
			mDisplayStateTimer = new Timer(new TimerCallback(OnDisplayStateTimerTick));
			stopWatch = new Stopwatch();

			
			// The core reports connection changes through these three handlers, which re-raise
			// them as this class's public events.
			ApiCore.OnConnectedToServerEvent += CoreConnectedToServerEventHandler;
			ApiCore.OnServerDownEvent += CoreServerDownEventHandler;
			ApiCore.OnDisconnectedFromServerEvent += CoreDisconnectedFromServerEventHandler;

			// Event handlers setup
			OnServerUpEvent += OnServerUp;
			// These subscriptions bind each public event to its virtual default, so the events are
			// non-null from construction and overrides in a subclass receive them.
			OnServerDownEvent += OnServerDown;
			OnDisconnectedFromServerEvent += OnDisconnectedFromServer;
			OnInternalErrorEvent += OnInternalError;
			OnArmReceivedEvent += OnArmReceived;
			OnProbeReceivedEvent += OnProbeReceived;
			OnProbeDataV2ReceivedEvent += OnProbeDataV2Received;
			OnPositionReceivedEvent += OnPositionReceived;
			OnScannerReceivedEvent += OnScannerReceived;
			OnTileReceivedEvent += OnTileReceived;
			OnVideoCaptureFrameReceivedEvent += OnVideoCaptureFrameReceived;
			OnResultCreateLogFilesEvent += OnResultCreateLogFiles;
			OnResultTrackerInitialiseEvent += OnResultTrackerInitialise;
			OnResultTrackerShowOverviewCameraEvent += OnResultTrackerShowOverviewCamera;
			OnResultGetAvailableProbesV2Event += OnResultGetAvailableProbesV2;
			OnResultGetMeasurementStatusEvent += OnResultGetMeasurementStatus;
			OnResultGetInstrumentConfigurationEvent += OnResultGetInstrumentConfiguration;
			OnResultGetSettingV2Event += OnResultGetSettingV2;
			OnResultTrackerGetPowerLockUsageEvent += OnResultTrackerGetPowerLockUsage;
			OnResultGetScanningProfilesEvent += OnResultGetScanningProfiles;
			OnResultExecuteScriptEvent += OnResultExecuteScript;
			OnResultForceProbeEvent += OnResultForceProbe;
			OnResultDisplaySettingsEvent += OnResultDisplaySettings;
			OnResultDisplaySetContentV2Event += OnResultDisplaySetContentV2;
			OnResultControlArmRemoteMouseEvent += OnResultControlArmRemoteMouse;
			OnResultControlArmMeasurementStreamEvent += OnResultControlArmMeasurementStream;
			OnResultConfigureSoundOnEventEvent += OnResultConfigureSoundOnEvent;
			OnResultChangeProbeSelectionEvent += OnResultChangeProbeSelection;
			OnResultHeadLightOnEvent += OnResultHeadLightOn;
			OnResultHeadLightOffEvent += OnResultHeadLightOff;
			OnResultGetProbeDataEvent += OnResultGetProbeData;
			OnResultGetProbeDataV2Event += OnResultGetProbeDataV2;
			OnResultOnPlayMelodyEvent += OnResultOnPlayMelody;
			OnResultResetArmEncodersEvent += OnResultResetArmEncoders;
			OnResultResetTriggerCounterEvent += OnResultResetTriggerCounter;
			OnResultUpdateSettingEvent += OnResultUpdateSetting;
			OnResultUpdateSettingV2Event += OnResultUpdateSettingV2;
			OnResultVideoCaptureStartEvent += OnResultVideoCaptureStart;
			OnResultVideoCaptureStopEvent += OnResultVideoCaptureStop;
			OnResultVideoCaptureSubscribeEvent += OnResultVideoCaptureSubscribe;
			OnResultVideoCaptureUnsubscribeEvent += OnResultVideoCaptureUnsubscribe;
			OnResultVideoCaptureCaptureFrameEvent += OnResultVideoCaptureCaptureFrame;
			OnResultStartMeasurementEvent += OnResultStartMeasurement;
			OnResultStopMeasurementEvent += OnResultStopMeasurement;
			OnResultConfigureInstrumentEvent += OnResultConfigureInstrument;
			OnResultRestartInstrumentConnectionEvent += OnResultRestartInstrumentConnection;
			OnResultSetScanningProfileEvent += OnResultSetScanningProfile;
			OnResultTrackerGetPrismPositionEvent += OnResultTrackerGetPrismPosition;
			OnResultTrackerGoAndMeasureEvent += OnResultTrackerGoAndMeasure;
			OnResultTrackerPositionToTargetEvent += OnResultTrackerPositionToTarget;
			OnResultTrackerGetFaceToTipTransformationEvent += OnResultTrackerGetFaceToTipTransformation;
			OnResultTrackerSelectTargetEvent += OnResultTrackerSelectTarget;
			OnResultTrackerSetMeasurementProfileEvent += OnResultTrackerSetMeasurementProfile;
			OnResultDiscoverTrackersEvent += OnResultDiscoverTrackers;
			OnResultGetSettingEvent += OnResultGetSetting;
			OnResultGetAvailableProbesV1AsyncEvent += OnResultGetAvailableProbesV1Async;
			OnResultShowHideAgentEvent += OnResultShowHideAgent;
			OnResultTrackerUsePowerlockEvent += OnResultTrackerUsePowerlock;
			OnResultGetInstrumentDataEvent += OnResultGetInstrumentData;
			OnDisplayNotificationReceivedEvent += OnDisplayNotificationReceived;
			OnLogBookMessageEvent += OnLogBookMessage;
			OnInstrumentConfigurationDataEvent += OnInstrumentConfigurationData;
			OnScanningProfilesEvent += OnScanningProfiles;
			OnPowerLockDataEvent += OnPowerLockData;
			OnAvailableProbesEvent += OnAvailableProbes;
			OnMeasurementStatusEvent += OnMeasurementStatus;
			OnTriggerEventEvent += OnTriggerEvent;
			OnReferenceDataEvent += OnReferenceData;
			OnAllEnvironmentalSensorsEvent += OnAllEnvironmentalSensors;
			OnUnexepctedEventEvent += OnUnexpectedEvent;
		}


		/// <summary>
		/// Disconnects only while a connection exists. It then raises OnDisconnectedFromServerEvent
		/// directly, so subscribers are told even if the core reports nothing itself.
		/// </summary>
		public void RemoveFromServer()
		{
			// Remove client from list of clients listening to RDS service
			if (ApiCore.IsConnected())
			{
				ApiCore.Disconnect();

				if (OnDisconnectedFromServerEvent != null)
					OnDisconnectedFromServerEvent();
			}
		}

		/// <summary>
		/// Returns eSUCCESS without reconnecting when already connected, and eSERVICE_NOT_STARTED
		/// when the core has not been started. Start therefore has to come before ConnectToServer.
		/// Otherwise the core's own Connect result is returned.
		/// </summary>
		public eRDSReturnCode ConnectToServer()
		{
			// Try to connect to the server
			if (ApiCore.IsConnected())
				return eRDSReturnCode.eSUCCESS;
			else if (!ApiCore.HasStarted())
				return eRDSReturnCode.eSERVICE_NOT_STARTED;

			// Otherwise start the connection and return the status of that
			return ApiCore.Connect();
		}

		/// <summary>
		/// Sends a tone built from frequency, duration and volume. Nothing is sent, and nothing is
		/// reported, when the client is not connected.
		/// </summary>
		public void PlaySound(UInt32 Frequency, UInt32 Duration, UInt32 Volume, eRDSPlaySoundPriority Priority = eRDSPlaySoundPriority.eNO_OTHER_SOUND)
		{
			// Write a SOUND chunk that drives a sound to a speaker
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSSound();
				// bStored = false tells the receiver to use the frequency, duration and volume
				// fields; PlayMelody sets it true and fills Sound instead. Both go out as eMELODY
				// chunks.
				obj.bStored = false;
				obj.Frequency = Frequency;
				obj.Duration = Duration;
				obj.Volume = Volume;
				obj.Priority = Priority;
				obj.Reserved = new byte[64];
				obj.Reserved.Initialize();

				// The third argument is the marshalled byte size of the struct, which tells the
				// core how much of obj to send.
				ApiCore.SendRequest(eRDSChunkID.eMELODY, obj, Marshal.SizeOf<sRDSSound>(obj));
			}
		}

		/// <summary>
		/// Plays a stored sound selected by index, sending nothing when disconnected. The
		/// frequency, duration and volume fields are left at their default values.
		/// </summary>
		public void PlayMelody(eRDSSounds SoundIndex)
		{
			// Write a SOUND chunk that drives a sound to a speaker
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSSound();
				obj.bStored = true;
				obj.Sound = SoundIndex;
				obj.Reserved = new byte[64];
				obj.Reserved.Initialize();

				ApiCore.SendRequest(eRDSChunkID.eMELODY, obj, Marshal.SizeOf<sRDSSound>(obj));
			}
		}

		/// <summary>
		/// Asks the remote display to open its settings view, defaulting to eINVALID when no
		/// section is given.
		/// </summary>
		public void DisplaySettings(eRDSControlPanelSection section = eRDSControlPanelSection.eINVALID)
		{
			// Write a DISPLAYSHOWSETTINGS command to initiate the display be opened on the settings icon
			if (ApiCore.IsConnected())
			{
				object obj = new object();
				int imageId = 0;

				// Specify desired section
				imageId = Convert.ToInt32(section);

				// Here the third argument carries the section number instead of a payload size,
				// and obj is only a placeholder. eINVALID is converted with Convert.ToInt32 like
				// any other member.
				ApiCore.SendRequest(eRDSChunkID.eDISPLAY_SHOW_SETTINGS, obj, imageId);
			}
		}

		/// <summary>
		/// Sends a realignment script using the given calibration method. The X, Y, Width and
		/// Height fields are sent as zero.
		/// </summary>
		public void RunProbeAlignment(eRDSCalibMethod method = eRDSCalibMethod.eRDS_PROBE_CALIBRATION)
		{
			// Write a SCRIPT chunk with a ALIGN script that will generate a realignment of the embedded system
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSScript();
				obj.Reserved = new byte[256];
				obj.Reserved.Initialize();
				obj.X = 0;
				obj.Y = 0;
				obj.Width = 0;
				obj.Height = 0;
				obj.ScriptType = eRDSScriptType.eREALIGN;
				obj.Method = method;

				ApiCore.SendRequest(eRDSChunkID.eSCRIPT, obj, Marshal.SizeOf<sRDSScript>(obj));
			}
		}

		public void RemoteMouse(bool enabled)
		{
			// Write a REMOTEMOUSE command tp initiate the remote mouse mode
			if (ApiCore.IsConnected())
			{
				object obj = new object();

				// The flag travels as the third argument: true becomes 1 and false becomes 0.
				ApiCore.SendRequest(eRDSChunkID.eREMOTEMOUSE, obj, Convert.ToInt32(enabled));
			}
		}

		/// <summary>
		/// Same script chunk as RunProbeAlignment with eQUERYPROBE, but Method keeps its default
		/// value.
		/// </summary>
		public void RunProbeCheck()
		{
			// Write a SCRIPT chunk with a QUERYPROBE script that will generate a probe check on the embedded system
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSScript();
				obj.Reserved = new byte[256];
				obj.Reserved.Initialize();
				obj.X = 0;
				obj.Y = 0;
				obj.Width = 0;
				obj.Height = 0;
				obj.ScriptType = eRDSScriptType.eQUERYPROBE;

				ApiCore.SendRequest(eRDSChunkID.eSCRIPT, obj, Marshal.SizeOf<sRDSScript>(obj));
			}
		}


		/// <summary>
		/// Sends the setting as fixed-length ASCII in a 257-byte field. Any character outside ASCII
		/// is encoded as '?'.
		/// </summary>
		public void UpdateSetting(eRDSSetting id, string value)
		{
			// Write a SET chunk (containing a sRDSSetting object) with the value to be set or updated in the embedded system as a string
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSSetting();
				obj.ID = id;
				// The field is allocated fresh, so unwritten bytes stay zero; at most 255 bytes
				// are written, which leaves at least the last two zero.
				obj.Value = new byte[257];
				obj.Value.Initialize();

				// A value of 256 characters or more is not truncated: nothing is copied, so the
				// setting is sent with an all-zero value field.
				if (value.Length < 256)
					System.Text.Encoding.ASCII.GetBytes(value).CopyTo(obj.Value, 0);

				ApiCore.SendRequest(eRDSChunkID.eSET, obj, Marshal.SizeOf<sRDSSetting>(obj));
			}
		}

		/// <summary>
		/// Requests a setting by numeric ID; the reply arrives as eRESULTGETSETTING and is raised
		/// through OnResultGetSettingEvent.
		/// </summary>
		public void GetSetting(int id)
		{
			// Write a GET chunk where the ID field contains the id
			if (ApiCore.IsConnected())
			{
				object obj = new object();

				// The payload size is 0 and the setting ID goes in the fourth argument, so no body
				// is sent with this chunk.
				ApiCore.SendRequest(eRDSChunkID.eGET, obj, 0, id);
			}
		}
		
		public void GetAvailableProbes()
		{
			// Write a GETAVAILABLEPROBE chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eGET_AVAILABLE_PROBES);
			}
		}

		public void ResetArm()
		{
			// Write a RESETARM chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eRESET_ARM);
			}
		}

		/// <summary>
		/// The probe ID is sent in an sRDSForceProbe struct with a zeroed 64-byte reserved block;
		/// the outcome comes back through OnResultForceProbeEvent.
		/// </summary>
		public void ForceProbe(UInt64 id)
		{
			// Write a FORCEPROBE chunk with the id to be forced at the API after the next trigger event
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSForceProbe();
				obj.ProbeID = id;
				obj.Reserved = new byte[64];
				obj.Reserved.Initialize();
				ApiCore.SendRequest(eRDSChunkID.eFORCE_PROBE, obj, Marshal.SizeOf<sRDSForceProbe>(obj));
			}
		}

		public void VideoCaptureStart()
		{
			// Write a VIDEOCAPTURESTART chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eVIDEO_CAPTURE_START);
			}
		}

		public void VideoCaptureStop()
		{
			// Write a VIDEOCAPTURESTOP chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eVIDEO_CAPTURE_STOP);
			}
		}

		/// <summary>
		/// The destination enum tells the receiver where the grabbed frame should go. The result is
		/// reported through OnResultVideoCaptureCaptureFrameEvent, and frames themselves through
		/// OnVideoCaptureFrameReceivedEvent.
		/// </summary>
		public void VideoCaptureGrabFrame(eRDSVideoCaptureFrameDestination destination)
		{
			// Write a VIDEOCAPTUREGRABFRAME chunk
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSVideoCaptureGrabFrame();
				obj.Destination = destination;
				obj.Reserved = new byte[256];
				obj.Reserved.Initialize();

				ApiCore.SendRequest(eRDSChunkID.eVIDEO_CAPTURE_GRAB_FRAME,obj, Marshal.SizeOf<sRDSVideoCaptureGrabFrame>(obj));
			}
		}

		public void VideoCaptureSubscribe()
		{
			// Write a SUBSCRIBEVIDEOCAPTURE chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eSUBSCRIBE_VIDEO_CAPTURE);
			}
		}

		public void VideoCaptureUnsubscribe()
		{
			// Write an UNSUBSCRIBEVIDEOCAPTURE chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eUNSUBSCRIBE_VIDEO_CAPTURE);
			}
		}

		public void GetInstrumentData()
		{
			// Write a GETINSTRUMENTDATA chunk where the ID field contains the id
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eGET_INSTRUMENT_DATA);
			}
		}

		public void GetProbeData()
		{
			// Write a GETPROBEDATA chunk where the ID field contains the id
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eGET_PROBE_DATA);
			}
		}



		/// <summary>
		/// Unlike the older void requests, this returns the send status, and eDISCONNECTED when not
		/// connected. The probe itself arrives later through OnResultGetProbeDataV2Event.
		/// </summary>
		public eRDSReturnCode GetProbeDataV2()
		{
			// Write a GETPROBEDATAV2 chunk where the ID field contains the id
			return ApiCore.IsConnected() ? ApiCore.SendRequest(eRDSChunkID.eRESULTGETPROBEDATAV2) : eRDSReturnCode.eDISCONNECTED;

		}


		public void ResetTriggerCounter()
		{
			// Write a RESETTRIGCTN chunk
			if (ApiCore.IsConnected())
			{
				ApiCore.SendRequest(eRDSChunkID.eRESET_TRIG_CTN);
			}
		}


		/// <summary>
		/// The convenience overloads below wrap a single field as a nullable and discard the status
		/// code returned by the list overload.
		/// </summary>
		public void SetDisplayContent(sRDSImageField image)
		{
			SetDisplayContent(image, null);
		}

		public void SetDisplayContent(sRDSTextField text)
		{
			SetDisplayContent(null, text);
		}

		/// <summary>
		/// A null argument simply contributes no entry, so passing two nulls sends a frame with
		/// every image and text slot hidden.
		/// </summary>
		public void SetDisplayContent(sRDSImageField? image, sRDSTextField? text)
		{
			var listImg = new List<sRDSImageField>();
			var listTxt = new List<sRDSTextField>();

			if (image.HasValue)
				listImg.Add(image.Value);
			if (text.HasValue)
				listTxt.Add(text.Value);
			SetDisplayContent(listImg, listTxt);
		}

		/// <summary>
		/// Packs the lists into a fixed frame of three image slots and twenty text slots. Extra
		/// entries are dropped, and unused slots are sent with Visible set to false. For example,
		/// one image and two texts fill image slot 0 and text slots 0 and 1, then hide image slots
		/// 1 and 2 and text slots 2 to 19.
		/// </summary>
		public eRDSReturnCode SetDisplayContent(List<sRDSImageField> lstImages, List<sRDSTextField> lstTexts)
		{
			// A null list would throw in the foreach loops below; the nullable overload always
			// passes non-null lists.
			if(false == ApiCore.IsConnected()) return eRDSReturnCode.eDISCONNECTED;


			var objContent = new sRDSDisplayContent();
			// The array lengths must match the fixed sizes of sRDSDisplayContent, because
			// Marshal.SizeOf on it gives the byte count sent.
			objContent.ImageField = new sRDSImageField[3];
			objContent.TextField = new sRDSTextField[20];

			int j = 0;
			foreach (var objImg in lstImages)
			{
				objContent.ImageField[j++] = objImg;
				// The check comes after the store, so exactly three images are copied even when
				// the list is longer.
				if (j >= 3) break;
			}

			// The field structs are array elements, so setting Visible here changes the slot in
			// place. Slots left at default would otherwise carry whatever Visible means at its
			// zero value.
			for(var index = j; index < 3; index++)
			{
				objContent.ImageField[index].Visible = false;
			}

			int i = 0;
			foreach (var objTxt in lstTexts)
			{
				objContent.TextField[i++] = objTxt;
				if (i >= 20) break;
			}

			// Starts at the first text slot that was not filled; when twenty or more texts were
			// supplied, i is 20 and this loop does nothing.
			for (var index = i; index < 20; index++)
			{
				objContent.TextField[index].Visible = false;
			}

			// Show the frame
			return ApiCore.SendRequest(eRDSChunkID.eDISPLAYSETCONTENTV2, objContent, Marshal.SizeOf<sRDSDisplayContent>(objContent));
		}


		public eRDSReturnCode ChangeProbeSelection(eProbeSelection selection)
		{
			// Write a CHANGEPROBESELECION chunk with the desired selection increment
			if (ApiCore.IsConnected())
			{
				object obj = new object();
				// The selection value is sent as the third argument, and obj is an empty
				// placeholder as in the other parameter-only chunks.
				return ApiCore.SendRequest(eRDSChunkID.eCHANGEPROBESELECTION, obj, Convert.ToInt32(selection));
			}

			return eRDSReturnCode.eDISCONNECTED;
		}


		public eRDSReturnCode ShowAgent()
		{
			if (ApiCore.IsConnected())
			{
				object obj = new object();
				// The show and hide requests share one chunk ID and differ only in the third
				// argument, 1 to show and 0 to hide.
				return ApiCore.SendRequest(eRDSChunkID.eSHOW_HIDE_AGENT, obj, 1, 0);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode HideAgent()
		{
			if (ApiCore.IsConnected())
			{
				object obj = new object();
				return ApiCore.SendRequest(eRDSChunkID.eSHOW_HIDE_AGENT, obj, 0, 0);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}


		/// <summary>
		/// The four values are packed into an sRDSInstrumentConfig and sent as its serialized
		/// bytes. The outcome arrives through OnResultConfigureInstrumentEvent.
		/// </summary>
		public eRDSReturnCode ConfigureInstrument(eConfigInstrument instrumentType, eConfigExtensionPack extensionPack, eConfigConnectionType connectionType, string address)
		{
			if (ApiCore.IsConnected())
			{
				var kConfig = new sRDSInstrumentConfig() { ConnectionType = connectionType, ExtensionPack = extensionPack, InstrumentType = instrumentType, Address = address };
				// Serialize produces the byte buffer itself, so this send passes no separate size,
				// unlike the marshalled-struct requests above.
				var buffer = kConfig.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eSET_INSTRUMENT_CONFIG, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode StartMeasurement()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTSTARTMEASUREMENT);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode StopMeasurement()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTSTOPMEASUREMENT);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode SetScanningProfile(string profileName)
		{
			if (ApiCore.IsConnected())
			{
				var profile = new sRDSScanningProfile() { Name = profileName };
				var buffer = profile.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eRESULTSETSCANNINGPROFILE, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		/// <summary>
		/// TrackerGoAndMeasure and TrackerPositionToTarget build the same sRDSTrackerPositioning
		/// payload from a target name, coordinates and face number. They differ only in the chunk
		/// ID they send.
		/// </summary>
		public eRDSReturnCode TrackerGoAndMeasure(string targetName, double xCoordinate, double yCoordinate, double zCoordinate, byte faceNumber)
		{
			if (ApiCore.IsConnected())
			{
				var positioning = new sRDSTrackerPositioning() { XCoordinate = xCoordinate, YCoordinate = yCoordinate, ZCoordinate = zCoordinate, ProbeName = targetName, FaceNumber = faceNumber };
				var buffer = positioning.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERGOANDMEASURE, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerPositionToTarget(string targetName, double xCoordinate, double yCoordinate, double zCoordinate, byte faceNumber)
		{
			if (ApiCore.IsConnected())
			{
				var positioning = new sRDSTrackerPositioning() { XCoordinate = xCoordinate, YCoordinate = yCoordinate, ZCoordinate = zCoordinate, ProbeName = targetName, FaceNumber = faceNumber };
				var buffer = positioning.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERPOSITIONTOTARGET, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerGetFaceToTipTransformation()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERGETFACETOTIPTRANSFORMATION);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode CreateLogFiles()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTCREATELOGFILES);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerInitialise()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERINITIALISE);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerShowOverviewCamera()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERSHOWOVERVIEWCAMERA);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerUsePowerlock(bool enablePowerlock)
		{
			if (ApiCore.IsConnected())
			{
				object obj = new object();
				// Powerlock on or off is carried as 1 or 0 in the third argument, with a 0 fourth
				// argument, like ShowAgent and HideAgent.
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERUSEPOWERLOCK, obj, enablePowerlock ? 1 : 0, 0);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerGetPrismPosition()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERGETPRISMPOSITION);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerSelectTarget(string targetName)
		{
			if (ApiCore.IsConnected())
			{
				var target = new sRDSTrackerTarget() { Name = targetName };
				var buffer = target.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERSELECTTARGET, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerSetMeasurementProfile(eTrackerMeasurementProfile measurementProfile, double measurementProfileContent)
		{
			if (ApiCore.IsConnected())
			{
				var profile = new sRDSTrackerMeasurementProfile() { MeasurementProfile = measurementProfile, Content = measurementProfileContent };
				var buffer = profile.Serialize();
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERSETMEASUREMENTPROFILE, buffer);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode GetAvailableProbesV2()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETAVAILABLEPROBESV2);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		/// <summary>
		/// This request skips the IsConnected check, so its return code is whatever SendRequest
		/// reports in the disconnected case.
		/// </summary>
		public eRDSReturnCode RestartInstrumentConnection()
		{
			return ApiCore.SendRequest(eRDSChunkID.eRESULTRESTARTINSTRUMENTCONNECTION);
		}

		public eRDSReturnCode GetMeasurementStatus()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETMEASUREMENTSTATUS);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode GetInstrumentConfiguration()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETINSTRUMENTCONFIGURATION);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		/// <summary>
		/// The two integer parameters travel in the request header. The reply's payload bytes are
		/// split off in OnResultGetSettingV2Chunk.
		/// </summary>
		public eRDSReturnCode GetSettingV2(eRDSSetting id, int param1, int param2)
		{
			// Write a GETSETTINGV2 chunk (containing a sRDSSettingV2 object)
			if (ApiCore.IsConnected())
			{
				var obj = new sRDSSettingV2();
				obj.ID = id;
				obj.iParam1 = param1;
				obj.iParam2 = param2;

				// The size is that of the header struct alone, since a get request carries no
				// payload.
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETSETTINGV2, obj, Marshal.SizeOf<sRDSSettingV2>(obj), 0);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		/// <summary>
		/// Builds one buffer holding the marshalled sRDSSettingV2 header followed directly by the
		/// value bytes. A null value throws when its Length is read.
		/// </summary>
		public eRDSReturnCode UpdateSettingV2(eRDSSetting id, int param1, int param2, ref byte[] value)
		{
			// Write an UPDATESETTINGV2 chunk: a sRDSSettingV2 object followed by the value payload
			if (ApiCore.IsConnected())
			{
				var setting = new sRDSSettingV2();
				setting.ID = id;
				setting.iParam1 = param1;
				setting.iParam2 = param2;

				// For example, a header that marshals to N bytes and a 4-byte value give a buffer
				// of N + 4 bytes, with the value starting at byte N.
				int size = Marshal.SizeOf<sRDSSettingV2>(setting) + value.Length;
				// The value copy below starts at header.Length while the buffer is sized by
				// Marshal.SizeOf, so the layout relies on RawSerialize producing exactly the
				// marshalled size.
				byte[] header = RawSerializer.RawSerialize(setting);
				byte[] buffer = new byte[size];
				Buffer.BlockCopy(header, 0, buffer, 0, header.Length);
				Buffer.BlockCopy(value, 0, buffer, header.Length, value.Length);

				// The explicit size covers the header plus the value bytes.
				return ApiCore.SendRequest(eRDSChunkID.eRESULTUPDATESETTINGV2, buffer, size, 0);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode TrackerGetPowerlockUsage()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTTRACKERGETPOWERLOCKUSAGE);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode GetScanningProfiles()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETSCANNINGPROFILES);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode DiscoverTrackers()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTDISCOVERTRACKER);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}

		public eRDSReturnCode GetUserLevel()
		{
			if (ApiCore.IsConnected())
			{
				return ApiCore.SendRequest(eRDSChunkID.eRESULTGETUSERLEVEL);
			}

			return eRDSReturnCode.eDISCONNECTED;
		}


		/// <summary>
		/// The chunk handlers below share one signature: the chunk header, the full receive buffer,
		/// and the offset where this chunk's payload starts. Each one returns 0 after raising its
		/// event.
		/// </summary>
		private int OnPositionChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var objRDSPosition = (sRDSPosition)RawSerializer.RawDeserialize(data, offset, typeof(sRDSPosition));
			// The reliable flag is one bit of EventType, so other bits set alongside it do not
			// change the outcome; a position without that bit goes to the unreliable slot.
			if ((objRDSPosition.EventType & (uint)eTraceEventTypes.RDS_EVENT_POSITION_RELIABLE) != 0)
			{
				IsCurrentPosReliable = true;
				CurrentReliablePos = objRDSPosition;
			}
			else
			{
				IsCurrentPosReliable = false;
				CurrentUnreliablePos = objRDSPosition;
			}

			// The flag raised with the event is the one just computed, so it always describes this
			// position and not an earlier one.
			OnPositionReceivedEvent?.Invoke(IsCurrentPosReliable, objRDSPosition);
			return 0;
		}

		private int OnProbeChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var objRDSProbe = (sRDSProbe)RawSerializer.RawDeserialize(data, offset, typeof(sRDSProbe));
			// The static field is updated before the event, so handlers that read CurrentProbe see
			// the probe they were given.
			m_CurrentProbe = objRDSProbe;
			OnProbeReceivedEvent?.Invoke(objRDSProbe); // void OnProbeReceived(sRDSProbe probe);
			// Set only after subscribers return, so IsFirstProbeReceived is still false while the
			// first probe event is being handled.
			m_bIsFirstProbeReceived = true;

			return 0;

		}

		/// <summary>
		/// Stores the arm state before raising the event, so IsArmConnected and CurrentArm already
		/// reflect it inside handlers.
		/// </summary>
		private int OnArmChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var objRDSArm = (sRDSArm)RawSerializer.RawDeserialize(data, offset, typeof(sRDSArm));
			m_CurrentArm = objRDSArm;
			OnArmReceivedEvent?.Invoke(objRDSArm); // void OnArmReceived(sRDSArm arm);

			return 0;

		}

		/// <summary>
		/// Decodes a V1 scanner header followed by NbPoints points, raises OnScannerReceivedEvent
		/// and adds the elapsed ticks to the statistics. The timed span includes the subscribers'
		/// own handling and, in this version only, the forced garbage collection.
		/// </summary>
		private int OnScannerV1Chunk(sRDSChunk chunk, byte[] data, int offset)
		{
			stopWatch.Reset();
			stopWatch.Start();

			// The MemoryStream is a view over the payload from offset to the end of the buffer, so
			// the deserializer reads from position zero of the chunk body.
			var objDeserializer = new FastDeserializer(new MemoryStream(data, offset, data.Length - offset));

			var objScannerHeader = objDeserializer.Deserialize_sRDSScannerHeaderV1();

			// With zero points nothing more is read, and subscribers get a null array rather than
			// an empty one.
			if (objScannerHeader.NbPoints != 0)
			{
				// Point data follows
				sRDSScannerPoint[] scannerPoints = objDeserializer.Deserialize_sRDSScannerPointV1(objScannerHeader.NbPoints);
				OnScannerReceivedEvent?.Invoke(objScannerHeader, scannerPoints);
			}
			else
			{
				OnScannerReceivedEvent?.Invoke(objScannerHeader, null);
			}

			// Collects garbage synchronously after every V1 chunk; the pause is counted in the
			// measured time.
			objDeserializer = null;
			GC.Collect();
			stopWatch.Stop();

			// These counters are read and reset by OnDisplayStateTimerTick. For example, samples
			// of 300, 500 and 400 ticks leave a sum of 1200, a minimum of 300, a maximum of 500
			// and a count of 3.
			icounttimer++;
			var ticks = stopWatch.ElapsedTicks;
			tmsum += ticks;
			if (ticks < tmmin) tmmin = ticks;
			if (ticks > tmmax) tmmax = ticks;

			return 0;
		}

		/// <summary>
		/// Same flow as the V1 handler with the V2 header and point decoders, but without the
		/// forced collection.
		/// </summary>
		private int OnScannerV2Chunk(sRDSChunk chunk, byte[] data, int offset)
		{
			stopWatch.Reset();
			stopWatch.Start();

			var objDeserializer = new FastDeserializer(new MemoryStream(data, offset, data.Length - offset));

			var objScannerHeader = objDeserializer.Deserialize_sRDSScannerHeaderV2();

			if (objScannerHeader.NbPoints != 0)
			{
				var scannerPoints = objDeserializer.Deserialize_sRDSScannerPointV2(objScannerHeader.NbPoints);
				OnScannerReceivedEvent?.Invoke(objScannerHeader, scannerPoints);
			}
			else
			{
				OnScannerReceivedEvent?.Invoke(objScannerHeader, null);
			}

			stopWatch.Stop();

			icounttimer++;
			var ticks = stopWatch.ElapsedTicks;
			tmsum += ticks;
			if (ticks < tmmin) tmmin = ticks;
			if (ticks > tmmax) tmmax = ticks;

			return 0;
		}

		/// <summary>
		/// Same flow again with the V3 header and point decoders.
		/// </summary>
		private int OnScannerV3Chunk(sRDSChunk chunk, byte[] data, int offset)
		{
			stopWatch.Reset();
			stopWatch.Start();

			var objDeserializer = new FastDeserializer(new MemoryStream(data, offset, data.Length - offset));

			var objScannerHeader = objDeserializer.Deserialize_sRDSScannerHeaderV3();

			if (objScannerHeader.NbPoints != 0)
			{
				var scannerPoints = objDeserializer.Deserialize_sRDSScannerPointV3(objScannerHeader.NbPoints);
				OnScannerReceivedEvent?.Invoke(objScannerHeader, scannerPoints);			
			}
			else
			{
				OnScannerReceivedEvent?.Invoke(objScannerHeader, null);		
			}

			stopWatch.Stop();

			icounttimer++;
			var ticks = stopWatch.ElapsedTicks;
			tmsum += ticks;
			if (ticks < tmmin) tmmin = ticks;
			if (ticks > tmmax) tmmax = ticks;

			return 0;
		}

		/// <summary>
		/// Decodes an area-scanner tile: a marshalled sRDSTileHeader followed by Width times Height
		/// points of three 4-byte floats each. Malformed input is dropped silently with no event,
		/// and tile time is not added to the statistics counters.
		/// </summary>
		private int OnTileChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			
			stopWatch.Reset();
			stopWatch.Start();

			Type type = typeof(sRDSTileHeader);
			int size = Marshal.SizeOf(type);
			// Rejects an offset outside the buffer or a payload too short for the header, before
			// any unmanaged copy.
			if (offset < 0 || offset > data.Length || data.Length - offset < size)
			{
				stopWatch.Stop();
				return 0;
			}
			// The header is copied into unmanaged memory so that Marshal.PtrToStructure can apply
			// the struct's declared layout; the memory is freed right after.
			IntPtr p = Marshal.AllocHGlobal(size);
			Marshal.Copy(data, offset, p, size);
			sRDSTileHeader objTileHeader = (sRDSTileHeader)Marshal.PtrToStructure(p, type);
			Marshal.FreeHGlobal(p);

			// Points start immediately after the header bytes.
			int idx = offset + size;

			unsafe
			{
				// Both dimensions are widened to ulong before multiplying so that the count cannot
				// overflow 32 bits.
				ulong points_count = (ulong)objTileHeader.Width * (ulong)objTileHeader.Height;
				const ulong pointSizeInBytes = 3 * sizeof(float);
				ulong availableBytes = (ulong)(data.Length - idx);
				// Comparing the count with availableBytes / 12 avoids computing count times 12.
				// For example, a 4 by 3 tile needs 144 bytes; with only 100 bytes left, 100 / 12
				// is 8, which is below 12, so the tile is dropped.
				if (points_count > availableBytes / pointSizeInBytes)
				{
					stopWatch.Stop();
					return 0;
				}
				sRDSTilePoint[] accessories = new sRDSTilePoint[points_count];

				// With zero points idx can equal data.Length, and taking &data[idx] would then
				// throw, so pinning only happens when there are points to read.
				if (points_count > 0)
				fixed (byte* ptr = &data[idx])
				{
					int byteIdx = 0;
					for (uint iP = 0; iP < points_count; ++iP) {
						accessories[iP].SystemXYZ = new float[3];

						// Each float is read straight from the pinned bytes in the machine's
						// native byte order, twelve bytes per point.
						accessories[iP].SystemXYZ[0] = *((float*)&ptr[byteIdx]);
						byteIdx += 4;
					
						accessories[iP].SystemXYZ[1] = *((float*)&ptr[byteIdx]);
						byteIdx += 4;

						accessories[iP].SystemXYZ[2] = *((float*)&ptr[byteIdx]);
						byteIdx += 4;
					}
				}

				// Subscribers get the filled array, which is empty when the tile has zero points.
				OnTileReceivedEvent?.Invoke(objTileHeader, accessories);
				accessories = null;
				GC.Collect();
			}

			stopWatch.Stop();


			return 0;
		}

		/// <summary>
		/// Copies exactly one marshalled sRDSVideoCaptureFrame from the payload and decodes it.
		/// Array.Copy throws if fewer bytes remain after offset.
		/// </summary>
		private int OnVideoCaptureFrameChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var videoCaptureFrameSize = Marshal.SizeOf(typeof(sRDSVideoCaptureFrame));
			var frameData = new byte[videoCaptureFrameSize];
			Array.Copy(data, offset, frameData, 0, videoCaptureFrameSize);
			var frame = (sRDSVideoCaptureFrame)RawSerializer.RawDeserialize(frameData, typeof(sRDSVideoCaptureFrame));
			OnVideoCaptureFrameReceivedEvent?.Invoke(frame);
			return 0;
		}

		private int OnPowerLockDataChunk(sRDSChunk chunk, byte[] data, int offset) // RESULTSETTRACKERPOWERLOCKUSE
		{
			// Powerlock state comes from the chunk header, not the payload, and only the value 1
			// counts as enabled.
			OnPowerLockDataEvent?.Invoke(chunk.Parameter1 == 1);

			return 0;
		}


		private int OnReferenceChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var reference = (sRDSReference)RawSerializer.RawDeserialize(data, offset, typeof(sRDSReference));
			OnReferenceDataEvent?.Invoke(reference);
			return 0;
		}

		private int OnAllEnvironmentalSensorsChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var environmentalSensors = (sRDSAllEnvironmentalSensors)RawSerializer.RawDeserialize(data, offset, typeof(sRDSAllEnvironmentalSensors));
			OnAllEnvironmentalSensorsEvent?.Invoke(environmentalSensors);
			return 0;
		}

		/// <summary>
		/// The payload is decoded as a string with ZSharpSerializer, and the status comes from
		/// Parameter2 mapped through GetValidRdsReturnCode.
		/// </summary>
		private int OnResultCreateLogFilesChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var utf8 = ZSharpSerializer.Deserialize(data, offset);
			// Result handlers from here on take their return code from chunk.Parameter2, so an
			// unknown code reaches subscribers as eCOMMON_FAILURE.
			OnResultCreateLogFilesEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), utf8);
			return 0;
		}

		private int OnResultTrackerGetPowerLockUsageChunk(sRDSChunk chunk, byte[] data, int offset) // RESULTGETTRACKERPOWERLOCKUSAGE
		{
			// Only the first payload byte is read; any non-zero value means powerlock is in use.
			bool isPowerLockUsed = ((byte)RawSerializer.RawDeserialize(data, offset, typeof(byte))) != 0;
			OnResultTrackerGetPowerLockUsageEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), isPowerLockUsed);
			return 0;
		}

		private int OnResultDiscoverTrackersChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			// RawArrayDeserialize returns untyped elements, and ConvertAll casts each one so that
			// the ref array passed on is strongly typed.
			var trackers = Array.ConvertAll(RawSerializer.RawArrayDeserialize(data, offset, typeof(sRDSDiscoverTrackers)), x => (sRDSDiscoverTrackers)x);
			OnResultDiscoverTrackersEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), ref trackers);
			return 0;
		}

		private int OnResultGetSettingChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var setting = (sRDSSetting)RawSerializer.RawDeserialize(data, offset, typeof(sRDSSetting));
			OnResultGetSettingEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), setting);
			return 0;
		}

		private int OnResultGetAvailableProbesChunk(sRDSChunk chunk, byte[] data, int offset) // RESULTGETAVAILABLEPROBES
		{
			var probes = Array.ConvertAll(RawSerializer.RawArrayDeserialize(data, offset, typeof(sRDSProbe)), x => (sRDSProbe)x);
			// The decoded V1 probe array is passed by ref, matching the delegate signature.
			OnResultGetAvailableProbesV1AsyncEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), ref probes);
			return 0;
		}

		private int OnResultShowHideAgentChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			var param = ((byte)RawSerializer.RawDeserialize(data, offset, typeof(byte))) != 0;
			OnResultShowHideAgentEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), param);
			return 0;
		}

		/// <summary>
		/// Splits the reply into the marshalled sRDSSettingV2 header and whatever bytes follow it,
		/// which are passed on as the payload.
		/// </summary>
		private int OnResultGetSettingV2Chunk(sRDSChunk chunk, byte[] data, int offset) // RESULTGETSETTINGV2
		{
			var settingV2 = (sRDSSettingV2)RawSerializer.RawDeserialize(data, offset, typeof(sRDSSettingV2));

			// Get the payload coming with the setting
			byte[] objPayload;
			// For example, a 100-byte buffer, offset 8 and a 20-byte header leave 72 payload
			// bytes.
			var payLoadLength = data.Length - offset - Marshal.SizeOf<sRDSSettingV2>(settingV2);
			if (payLoadLength > 0)
			{
				objPayload = new byte[payLoadLength];
				// The start index data.Length - payLoadLength equals offset plus the header size,
				// so in the example the copy begins at byte 28.
				System.Array.Copy(data, data.Length - payLoadLength, objPayload, 0, payLoadLength);
			}
			else
			{
				// A zero or negative remainder, meaning no payload or a short buffer, becomes an
				// empty array, so subscribers never receive null.
				payLoadLength = 0;
				objPayload = Array.Empty<byte>();
			}

			OnResultGetSettingV2Event?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), settingV2, ref objPayload);
			return 0;
		}

		private int OnResultExecuteScriptChunk(sRDSChunk chunk, byte[] data, int offset) // RESULTEXECUTESCRIPT
		{
			int dummy = (int)RawSerializer.RawDeserialize(data, offset, typeof(int));
			// An int is read from the payload first; the event itself carries only the return code
			// and the fixed eCALIBRATE type.
			OnResultExecuteScriptEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), eRDSScriptType.eCALIBRATE);
			return 0;
		}

		private int OnResultGetUserLevelChunk(sRDSChunk chunk, byte[] data, int offset)
		{
			// The payload's first int is cast straight to eUserLevel, so undefined numbers pass
			// through unchecked, unlike the return code.
			var userLevel = (eUserLevel)(int)RawSerializer.RawDeserialize(data, offset, typeof(int));

			OnResultGetUserLevelEvent?.Invoke(GetValidRdsReturnCode(chunk.Parameter2), userLevel);
			return 0;
		}

		/// <summary>
		/// Returns true for the listed ball-scanner probe types regardless of tip. A TLM twin
		/// camera counts only with one of four scanning tips, and every other probe type returns
		/// false.
		/// </summary>
		public bool IsAScanner(eProbeType probeType, eTipType tipType)
		{
			switch (probeType)
			{
				case eProbeType.ePROBE_TYPE_RS_LASER_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_RIGHT_ANGLE_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_CAMERA_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_DOUBLE_CAMERA_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_DOUBLE_CAMERA_RIGHT_ANGLE_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RSP_SINGLE_CAMERA_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RSP_DOUBLE_CAMERA_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_SINGLE_CAMERA_TRIGGER_BALL_SCANNER:
				case eProbeType.ePROBE_TYPE_RS_DOUBLE_CAMERA_TRIGGER_BALL_SCANNER:
					return true;

				// For this probe type the answer depends on the tip; any tip not listed leaves the
				// inner switch and falls through to false.
				case eProbeType.ePROBE_TYPE_TLM_TWIN_CAMERA: // including area scanners
					switch (tipType)
					{
						case eTipType.eTIP_STANDARD_SCANNER:
						case eTipType.eTIP_VOID_SCANNER:
						case eTipType.eTIP_DOME_SCANNING:
						case eTipType.eTIP_CONVEX_SCANNING:
							// Scanner tip
							return true;
					}
					break;
			}

			return false;
		}


		//
		// Switches the periodic display of runtime statistics on or off
		//
		public bool DisplayStats
		{
			get
			{
				return DoShowDisplayStats;
			}
			// Setting the value also turns the console traces of every default On... handler on or
			// off, as well as the periodic statistics line.
			set
			{
				DoShowDisplayStats = value;
				// On: first tick after 2000 ms, then every 2000 ms. Off: both due time and period
				// become infinite, which stops further ticks.
				if (DoShowDisplayStats)
				{
					// Set time interval between display events
					mDisplayStateTimer.Change(kDisplayStatsIntervalInMs, kDisplayStatsIntervalInMs);
				}
				else
				{
					// Switch off timer events
					mDisplayStateTimer.Change(Timeout.Infinite, Timeout.Infinite);
				}
			}
		}

		//
		// Invoked whenever the server has been confirmed to be started
		//
		internal void CoreConnectedToServerEventHandler()
		{
			// The null-conditional call skips the raise when no handler is attached, although the
			// constructor always attaches the default one.
			OnServerUpEvent?.Invoke();
		}

		//
		// Invoked whenever the server has been confirmed to be stopped
		//
		internal void CoreServerDownEventHandler()
		{
			OnServerDownEvent?.Invoke();
		}

		//
		// Invoked whenever the connection to the server has been closed
		//
		internal void CoreDisconnectedFromServerEventHandler()
		{
			OnDisconnectedFromServerEvent?.Invoke();
		}

		//
		// Perform the Timer events
		//
		private void OnDisplayStateTimerTick(object sender)
		{
			// Runs on a thread-pool thread every 2000 ms while DisplayStats is on. It prints
			// decode times in milliseconds, then the core's queue depth and maximum depth.
			string outStr = "";

			if (icounttimer > 0)
			{
				// Ticks are converted to seconds by dividing by Stopwatch.Frequency, then to
				// milliseconds. For example, at 10,000,000 ticks per second, a sum of 50,000 ticks
				// over 10 cycles gives 5 ms in total and an average of 0.500 ms.
				double tmavg = ((double)tmsum / (double)Stopwatch.Frequency) * 1000.0 / (double)icounttimer;
				var tmminms = ((double)tmmin / (double)Stopwatch.Frequency) * 1000.0;
				var tmmaxms = ((double)tmmax / (double)Stopwatch.Frequency) * 1000.0;

				var tmstr = string.Format("NbCycles={0}, {1:F3} ms -> {2:F3} ms, Avg={3:F3} ms", icounttimer, tmminms, tmmaxms, tmavg);
				outStr += "RunTime " + tmstr;

				// Reset to minimums
				tmmin = Int64.MaxValue;
				// Resetting all four values starts a fresh window, so each line reports only the
				// chunks timed since the previous tick.
				tmmax = Int64.MinValue;
				tmsum = 0;
				icounttimer = 0;
			}

			// Queue statistics are printed even when no scanner chunk arrived, so an idle line
			// shows only the message counts.
			Statistics objStat = ApiCore.CoreStatistics;

			outStr += " ; Msg count=" + objStat.messageQueueDepth.ToString() + " ; Max reached=" + objStat.maxMessageQueueDepth.ToString();

			Console.WriteLine(outStr);
		}

		public static bool IsServerAvailable
		{
			get
			{
				// ApiCore is only assigned in the constructor, so this property needs at least one
				// instance to have been created first.
				return ApiCore.IsServiceAvailable();
			}
		}

		/** CurrentArm **/

		public sRDSArm CurrentArm => m_CurrentArm;

		/** CurrentProbe **/

		public sRDSProbe CurrentProbe => m_CurrentProbe;

		/** IsFirstProbeReceived **/

		public bool IsFirstProbeReceived => m_bIsFirstProbeReceived;

		/** IsArmConnected **/

		public bool IsArmConnected => (m_CurrentArm.ArmStatus != eArmStatus.eARM_NOT_CONNECTED);



		/// <summary>
		/// Handlers are registered before the core starts, so chunks arriving as soon as it starts
		/// already find their dispatch entries. connectionKind is passed to the core as given, and
		/// the m_ConnectionKind field plays no part here.
		/// </summary>
		public eRDSReturnCode Start(RDSServiceConnectionKind connectionKind)
		{
			System.Console.WriteLine("Start...");
			// A no-op on a second Start, thanks to the registration flag.
			RegisterEventHandlers();
			eRDSReturnCode result = ApiCore.Start(connectionKind);
			System.Console.WriteLine("Start OK");
			return result;
		}

		public eRDSReturnCode Stop()
		{
			System.Console.WriteLine("Stop...");
			// The core is stopped before its handler table is cleared, so no chunk is dispatched
			// into a half-emptied table during shutdown.
			eRDSReturnCode result = ApiCore.Stop();
			UnregisterEventHandlers();
			System.Console.WriteLine("Stop OK");
			return result;
		}

		/// <summary>
		/// Runs the same stop-then-unregister sequence on a thread-pool thread. rc is captured by
		/// the lambda and keeps eCOMMON_FAILURE only if the work never assigns it.
		/// </summary>
		public async Task<eRDSReturnCode> StopAsync()
		{
			var rc = eRDSReturnCode.eCOMMON_FAILURE;
			// Awaiting the task means a failure inside Stop or UnregisterEventHandlers surfaces to
			// the caller of StopAsync.
			await Task.Run(() =>
			{
				System.Console.WriteLine("Stop async...");
				rc = ApiCore.Stop();
				UnregisterEventHandlers();
				System.Console.WriteLine("Stop OK");
			});
			return rc;
		}

		/// <summary>
		/// Maps each incoming chunk ID to a handler. Typed payloads use the generic deserializing
		/// handlers, return-code-only results use SimpleResultEventHandler, and payloads with
		/// custom layouts use LambdaEventHandler around the private chunk methods above.
		/// </summary>
		void RegisterEventHandlers()
		{
			// Returns early so a second Start does not register the sub-clients and chunk handlers
			// again.
			if (m_areEventsHandlersRegistered)
			{
				return;
			}

			DcScriptClient.RegisterEventHandlers();
			WrtlClient.RegisterEventHandlers();
			DisplayClient.RegisterEventHandlers();

			// Chunks with no registered handler go to this default, which raises
			// OnUnexepctedEventEvent and so reaches OnUnexpectedEvent.
			ApiCore.DefaultEventHandler = new RdsDefaultEventHandler(OnUnexepctedEventEvent);

			// The deserializing handlers receive the event and the internal-error event by
			// reference, so decode failures can be reported through OnInternalErrorEvent.
			ApiCore.RegisterEventHandler(eRDSChunkID.eINSTRUMENT_CONFIGURATION_DATA, new DeserializeEventHandler<sRDSInstrumentConfig>(ref OnInstrumentConfigurationDataEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler(eRDSChunkID.eAVAILABLE_PROBES, new DeserializeCollectionEventHandler<GarrolorAvailableProbeCollection, sRDSGarrolorAvailableProbe>(ref OnAvailableProbesEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler(eRDSChunkID.eMEASUREMENT_STATUS, new DeserializeEventHandler<sRDSMeasurementStatus>(ref OnMeasurementStatusEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler(eRDSChunkID.eTRIGGER_EVENT, new DeserializeEventHandler<sRDSTriggerEvent>(ref OnTriggerEventEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler(eRDSChunkID.eLOGBOOK_MESSAGE, new DeserializeEventHandler<sRDSLogbookEntry>(ref OnLogBookMessageEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eSCANNING_PROFILES), new DeserializeCollectionEventHandler<ScanningProfileCollection, sRDSScanningProfile>(ref OnScanningProfilesEvent, ref OnInternalErrorEvent));
			// Lambda handlers wrap the private chunk methods, which read the payload at the given
			// offset themselves.
			ApiCore.RegisterEventHandler((eRDSChunkID.ePOWERLOCKDATA), new LambdaEventHandler(OnPowerLockDataChunk));
			ApiCore.RegisterEventHandler((eRDSChunkID.ePOSITION), new LambdaEventHandler(OnPositionChunk));
			ApiCore.RegisterEventHandler((eRDSChunkID.ePROBEDATA), new LambdaEventHandler(OnProbeChunk));
			ApiCore.RegisterEventHandler((eRDSChunkID.ePROBE_DATA_V2), new DeserializeEventHandler<sRDSGarrolorAvailableProbe>(ref OnProbeDataV2ReceivedEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eARMDATA), new LambdaEventHandler(OnArmChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eSCANNERDATA_V1, new LambdaEventHandler(OnScannerV1Chunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eSCANNERDATA_V2, new LambdaEventHandler(OnScannerV2Chunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eSCANNERDATA_V3, new LambdaEventHandler(OnScannerV3Chunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eAREASCANNERTILEDATA, new LambdaEventHandler(OnTileChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eVIDEO_CAPTURE_FRAME, new LambdaEventHandler(OnVideoCaptureFrameChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eREFERENCEDATA, new LambdaEventHandler(OnReferenceChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eALL_ENVIRONMENTAL_SENSORS, new LambdaEventHandler(OnAllEnvironmentalSensorsChunk));
			ApiCore.RegisterEventHandler((eRDSChunkID.eINSTRUMENT_READY_EVENT), new SimpleEventHandler(ref OnInstrumentReadyEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETAVAILABLEPROBESV2), new DeserializeCollectionResultEventHandler<GarrolorAvailableProbeCollection, sRDSGarrolorAvailableProbe>(ref OnResultGetAvailableProbesV2Event, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETMEASUREMENTSTATUS), new DeserializeResultEventHandler<sRDSMeasurementStatus>(ref OnResultGetMeasurementStatusEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETINSTRUMENTCONFIGURATION), new DeserializeResultEventHandler<sRDSInstrumentConfig>(ref OnResultGetInstrumentConfigurationEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETSCANNINGPROFILES), new DeserializeCollectionResultEventHandler<ScanningProfileCollection, sRDSScanningProfile>(ref OnResultGetScanningProfilesEvent, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETPROBEDATAV2), new DeserializeResultEventHandler<sRDSGarrolorAvailableProbe>(ref OnResultGetProbeDataV2Event, ref OnInternalErrorEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERGETFACETOTIPTRANSFORMATION), new DeserializeCollectionResultEventHandler<RDSTransformationCollection, sRDSTransformation>(ref OnResultTrackerGetFaceToTipTransformationEvent, ref OnInternalErrorEvent));
			// Simple result handlers carry only a return code, so their events take no payload.
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTFORCEPROBE), new SimpleResultEventHandler(ref OnResultForceProbeEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTDISPLAYSETTINGS), new SimpleResultEventHandler(ref OnResultDisplaySettingsEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTDISPLAYSETCONTENTV2), new SimpleResultEventHandler(ref OnResultDisplaySetContentV2Event));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTREMOTEMOUSE), new SimpleResultEventHandler(ref OnResultControlArmRemoteMouseEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTCONTROLARMMEASUREMENTSTREAM), new SimpleResultEventHandler(ref OnResultControlArmMeasurementStreamEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTCONFIGURESOUNDONEVENT), new SimpleResultEventHandler(ref OnResultConfigureSoundOnEventEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTCHANGEPROBESELECTION), new SimpleResultEventHandler(ref OnResultChangeProbeSelectionEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTHEADLIGHTON), new SimpleResultEventHandler(ref OnResultHeadLightOnEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTHEADLIGHTOFF), new SimpleResultEventHandler(ref OnResultHeadLightOffEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETPROBEDATA), new SimpleResultEventHandler(ref OnResultGetProbeDataEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTMELODY), new SimpleResultEventHandler(ref OnResultOnPlayMelodyEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTRESETARM), new SimpleResultEventHandler(ref OnResultResetArmEncodersEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTRESETTRIGGERCOUNTER), new SimpleResultEventHandler(ref OnResultResetTriggerCounterEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTUPDATESETTING), new SimpleResultEventHandler(ref OnResultUpdateSettingEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTUPDATESETTINGV2), new SimpleResultEventHandler(ref OnResultUpdateSettingV2Event));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTVIDEOCAPTURESTART), new SimpleResultEventHandler(ref OnResultVideoCaptureStartEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTVIDEOCAPTURESTOP), new SimpleResultEventHandler(ref OnResultVideoCaptureStopEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTSUBSCRIBEVIDEOCAPTURE), new SimpleResultEventHandler(ref OnResultVideoCaptureSubscribeEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTUNSUBSCRIBEVIDEOCAPTURE), new SimpleResultEventHandler(ref OnResultVideoCaptureUnsubscribeEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTVIDEOCAPTUREGRABFRAME), new SimpleResultEventHandler(ref OnResultVideoCaptureCaptureFrameEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTSTARTMEASUREMENT), new SimpleResultEventHandler(ref OnResultStartMeasurementEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTSTOPMEASUREMENT), new SimpleResultEventHandler(ref OnResultStopMeasurementEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTCONFIGUREINSTRUMENT), new SimpleResultEventHandler(ref OnResultConfigureInstrumentEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTRESTARTINSTRUMENTCONNECTION), new SimpleResultEventHandler(ref OnResultRestartInstrumentConnectionEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTSETSCANNINGPROFILE), new SimpleResultEventHandler(ref OnResultSetScanningProfileEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERGETPRISMPOSITION), new SimpleResultEventHandler(ref OnResultTrackerGetPrismPositionEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERGOANDMEASURE), new SimpleResultEventHandler(ref OnResultTrackerGoAndMeasureEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERPOSITIONTOTARGET), new SimpleResultEventHandler(ref OnResultTrackerPositionToTargetEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERSELECTTARGET), new SimpleResultEventHandler(ref OnResultTrackerSelectTargetEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERSETMEASUREMENTPROFILE), new SimpleResultEventHandler(ref OnResultTrackerSetMeasurementProfileEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERINITIALISE), new SimpleResultEventHandler(ref OnResultTrackerInitialiseEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERSHOWOVERVIEWCAMERA), new SimpleResultEventHandler(ref OnResultTrackerShowOverviewCameraEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTGETINSTRUMENTDATA), new SimpleResultEventHandler(ref OnResultGetInstrumentDataEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTTRACKERUSEPOWERLOCK), new SimpleResultEventHandler(ref OnResultTrackerUsePowerlockEvent));
			ApiCore.RegisterEventHandler((eRDSChunkID.eRESULTSETUSERLEVEL), new SimpleResultEventHandler(ref OnResultSetUserLevelEvent));
			ApiCore.RegisterEventHandler(eRDSChunkID.eDISPLAYNOTIFICATION, null);
			// The remaining result chunks have payloads that need custom decoding, so they map to
			// the private handlers above.
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTCREATELOGFILES, new LambdaEventHandler(OnResultCreateLogFilesChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTTRACKERGETPOWERLOCKUSAGE, new LambdaEventHandler(OnResultTrackerGetPowerLockUsageChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTDISCOVERTRACKER, new LambdaEventHandler(OnResultDiscoverTrackersChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTGETSETTING, new LambdaEventHandler(OnResultGetSettingChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTGETAVAILABLEPROBES, new LambdaEventHandler(OnResultGetAvailableProbesChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULT_SHOW_HIDE_AGENT, new LambdaEventHandler(OnResultShowHideAgentChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTGETSETTINGV2, new LambdaEventHandler(OnResultGetSettingV2Chunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTEXECUTESCRIPT, new LambdaEventHandler(OnResultExecuteScriptChunk));
			ApiCore.RegisterEventHandler(eRDSChunkID.eRESULTGETUSERLEVEL, new LambdaEventHandler(OnResultGetUserLevelChunk));

			// Set only after every registration call has run, so an exception part-way leaves the
			// flag false.
			m_areEventsHandlersRegistered = true;
		}

		void UnregisterEventHandlers()
		{
			// Clears all of the core's handlers at once, including the sub-clients' entries, and
			// resets the flag so the next Start registers everything again.
			ApiCore.ClearAllEventHandlers();
			m_areEventsHandlersRegistered = false;
		}
	}
}
