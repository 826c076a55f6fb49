/*
 * Declares the value types shared across the API: a fixed-layout date-time structure and
 * enumerations whose numbers stand for arm, probe, calibration, display and event states and for
 * chunk IDs. Unnumbered members take the previous value plus one, and explicit assignments split
 * ranges into blocks. Several enums are flag sets of powers of two, combined with OR and tested
 * with AND.
 */
namespace Garrolor.RDS_API
{
    /// <summary>
    /// Eight 16-bit fields, 16 bytes, in the sequential order of the Win32 SYSTEMTIME structure;
    /// DayOfWeek sits between Month and Day, so reordering fields changes the binary layout.
    /// </summary>
    public struct SYSTEMTIME
    {
        public short Year;
        public short Month;
        public short DayOfWeek;
        public short Day;
        public short Hour;
        public short Minute;
        public short Second;
        public short MilliSeconds;
    }

    /// <summary>
    /// Names share numbers: Rs0, Rs6, As1 and As1_Xl are all 0, and Rs1, As1_1 and As1_1_Xl are all
    /// 1, so a value cannot be mapped back to one name and ToString may return any of them.
    /// </summary>
    public enum ProbeSubType {
		Rs0 = 0,
		Rs1 = 1,
		Rs2 = 2,
		Rs3 = 3,
		Rs4 = 4,
		Rs5 = 5,
		Cms106 = 11,
		Cms108 = 12,
		Hpl208 = 41,
		Las208 = 51,
		Las4560 = 61,
		Rs6 = 0,
		As1 = 0,
		As1_1 = 1,
		As1_Xl = 0,
		As1_1_Xl = 1
	};

    public enum RDSServiceConnectionKind {
		SequentialCommandsExecution,
		ParallelCommandsExecution
	};

    public enum eArmStatus {
		AS_NOT_CONNECTED,
		AS_CONNECTED,
		AS_CONNECTED_WARNING
	};

    /// <summary>
    /// Implicit values continue from the last explicit one: RA7i is 3, RA7sei 9, NEXT_GEN_ARM_7axes
    /// 14, so NCAAT_LASTVALUE equals NEXT_GEN_ARM_7axes and NCAAT_NBVALUES is 15.
    /// </summary>
    public enum eArmType {
		NCAAT_UNKNOWN,
		NCAAT_RA7 = 2,
		NCAAT_RA7i,
		NCAAT_RA7m,
		NCAAT_ARMTUBE = 8,
		NCAAT_RA7sei,
		NCAAT_RA8_6axes,
		NCAAT_RA8_7axes,
		NCAAT_RA8_ArmTube,
		NCAAT_NEXT_GEN_ARM_6axes,
		NCAAT_NEXT_GEN_ARM_7axes,
		NCAAT_LASTVALUE = 14,
		NCAAT_NBVALUES
	};

    public enum ePCOD {
		PNonRepeatableBit = 128,
		PCustBit = 64
	};

    /// <summary>
    /// AV_LASTVALUE shares 13 with AV_NEXT_GEN_ARM_V1, and AV_NBVALUES is one past it; 8 and 9 have
    /// no name.
    /// </summary>
    public enum eArmVersion {
		AV_UNKNOWN = -1,
		AV_RA7 = 0,
		AV_RA7_2011 = 1,
		AV_KRONOS = 2,
		AV_RA7_2011_PH2 = 3,
		AV_RA7_V4 = 4,
		AV_RA7_WITH_RA8_WRIST = 5,
		AV_RA7_WITH_RA8V2_WRIST = 6,
		AV_RA7_WITH_RA8V3_WRIST = 7,
		AV_RA8_V1 = 10,
		AV_RA8_V2 = 11,
		AV_RA8_V3 = 12,
		AV_NEXT_GEN_ARM_V1 = 13,
		AV_LASTVALUE = 13,
		AV_NBVALUES = 14
	};

    /// <summary>
    /// After -1 for unknown, directions run 0 (AO_NEG_X) to 5 (AO_POS_Z), negative before positive
    /// per axis.
    /// </summary>
    public enum eAxisOrientation {
		AO_UNKNOWN = -1,
		AO_NEG_X,
		AO_POS_X,
		AO_NEG_Y,
		AO_POS_Y,
		AO_NEG_Z,
		AO_POS_Z
	};

    /// <summary>
    /// Entries number from 0 after CDR_Unknown, so CDR_PlausibilityScore is 17.
    /// </summary>
    public enum eCalibrationDetailedResult {
		CDR_Unknown = -1,
		CDR_InitialDeviation,
		CDR_ResidualDeviation,
		CDR_StandardDeviation,
		CDR_MinDeviation,
		CDR_MaxDeviation,
		CDR_MaxAbsoluteDeviation,
		CDR_AverageDeviation,
		CDR_DiameterDeviation,
		CDR_CenterDeviation,
		CDR_CalculationTime,
		CDR_LeastSquaresDividedByNbPoints,
		CDR_ZFactor,
		CDR_CalibrationMethod,
		CDR_OldNearFarPlaneGap,
		CDR_NewNearFarPlaneGap,
		CDR_NearFarPlaneGap,
		CDR_ToleranceUsed,
		CDR_PlausibilityScore
	};

    public enum eConfigConnectionType {
		None,
		USB,
		WiFi,
		WiredEthernet
	};

    public enum eConfigExtensionPack {
		None,
		FP1,
		FP2,
		FP2plus,
		FP3,
		FP3plus,
		FP4,
		CP0,
		CP1,
		CP2,
		CP3,
		CP_ADAPTER_FOR_FP4,
		CPC,
		CPW,
		CPB
	};

    public enum eConfigInstrument {
		None,
		RA7 = 2,
		RA8,
		Tracker
	};

    public enum eDisplayImageId {
		None,
		Alert_Yellow_48x48,
		Feature_Circle_32x32 = 100,
		Feature_Plane_32x32,
		Feature_Sphere_32x32,
		Distance_32x32,
		Angle_32x32,
		Measure_Now_32x32,
		Thumb_Up_Green_32x32,
		Thumb_Down_Red_32x32,
		Done_Green_32x32,
		Cancel_Red_32x32,
		Hourglass_32x32,
		Results_32x32
	};

    public enum eESComingFrom {
		Unknown,
		Internal,
		WiredTemperatureSensor,
		WirelessTemperatureSensor,
		MeteoStation
	};

    public enum eHomePosition {
		HP_UNDETERMINED,
		HP_ON,
		HP_OFF
	};

    /// <summary>
    /// Backed by sbyte, so values must fit -128 to 127; Undefined is -1 and the named members run 0
    /// to 7.
    /// </summary>
    public enum eInstrumentBrand : sbyte {
		Undefined = -1,
		Dravatia,
		Dortetor,
		Bellerio,
		Raltavan,
		Alrinor,
		TTS,
		Ixrezo,
		OEM
	};

    public enum eKeyStoneMode {
		KSM_UNKNOWN = -1,
		KSM_TRAPEZOID,
		KSM_RECTANGLE
	};

    public enum eLogbookLevel {
		Info,
		Warning,
		Error
	};

    public enum eMatrixCompenentIJK {
		RDS_I,
		RDS_J,
		RDS_K
	};

    public enum eMatrixComponent {
		RDS_X,
		RDS_Y,
		RDS_Z
	};

    public enum eMeasurementStatus {
		Unknown,
		NotReady,
		Idle,
		Previewing,
		Measuring
	};

    public enum ePerformanceLevel {
		PF_UNKNOWN,
		PF_ENTRY_LEVEL,
		PF_GOOD = 3,
		PF_BETTER = 5,
		PF_BEST = 7
	};

    /// <summary>
    /// After PT_CONTACT (2) the next value is 10, the scanner run ends at 18, PT_REFLECTOR restarts
    /// at 20, and PT_T_MAC_I jumps to 27, ending at PT_NEXT_GEN_XL_SCANNER 35.
    /// </summary>
    public enum eProbeType {
		PT_UNKNOWN,
		PT_V = 1,
		PT_CONTACT,
		PT_TRIGGER_PROBE = 10,
		PT_EXTERNAL_TRIGGER,
		PT_GARROLOR_SCANNER,
		PT_CMS_SCANNER,
		PT_RS6_SCANNER,
		PT_AREA_SCANNER,
		PT_AS1_SCANNER,
		PT_TRACER_GARROLOR_TRIGGER,
		PT_AS1_XL_SCANNER,
		PT_REFLECTOR = 20,
		PT_T_PROBE,
		PT_T_SCAN,
		PT_T_MAC,
		PT_LAS,
		PT_T_MAC_I = 27,
		PT_T_MAC_B,
		PT_T_MAC_E,
		PT_T_MAC_F,
		PT_T_MAC_M,
		PT_AP_21,
		PT_T_CAM_REFERENCE,
		PT_NEXT_GEN_SCANNER,
		PT_NEXT_GEN_XL_SCANNER
	};

    /// <summary>
    /// Distinct bits, so 0x11 means both capabilities.
    /// </summary>
    public enum eProbeCapability {
		PC_SUPPORTS_DOUBLE_PRECISION = 1,
		PC_IP54_COMPLIANT = 0x00000010,
	};

    public enum eProbeSelection {
		psSwitch,
		psSelectMaleTKJProbe,
		psSelectFemaleTKJOrPushPinProbe
	};

    /// <summary>
    /// One bit per status; 1 | 4 | 16 = 21 means selected, qualified and initialized, tested with
    /// (status &amp; PSB_QUALIFIED) != 0.
    /// </summary>
    public enum eProbeStatusBits {
		PSB_SELECTED = 1,
		PSB_FORCED = 2,
		PSB_QUALIFIED = 4,
		PSB_ACCEPTABLE_QUALIFICATION_RESULT = 8,
		PSB_INITIALIZED = 16,
		PSB_SENSOR_OFF = 32
	};

	/// <summary>
	/// The OBSOLETE_ entries hold 2 to 5, so RDSAT_NOARM stays 6 and RDSAT_NCATCP 7; removing them
	/// would renumber both.
	/// </summary>
	public enum eRDSArmType {
		RDSAT_UNKNOWN = -1,
		RDSAT_NCAUSB,
		RDSAT_NCAWIFI,
		OBSOLETE_RDSAT_SIGMAETHERNET,
		OBSOLETE_RDSAT_SIGMAWIFI,
		OBSOLETE_RDSAT_INFINITEUSB,
		OBSOLETE_RDSAT_INFINITEWIFI,
		RDSAT_NOARM,
		RDSAT_NCATCP,
        OBSOLETE_RDSAT_ALRINOR_TRACKER_EMSCON = 20,
		RDSAT_ALRINOR_TRACKER_LMF
	};

    public enum eRDSAudioOutput : sbyte {
		Unknown = -1,
		All,
		Speaker,
		Bluetooth
	};

    /// <summary>
    /// The tens digit groups each family: single point 10s, sphere 20s, plane 30s with
    /// CM_PLANE_SCALING at 32, CM_T at 40.
    /// </summary>
    public enum eRDSCalibMethod {
		CM_UNKNOWN,
		CM_SINGLE_POINT_1 = 10,
		CM_SINGLE_POINT_2,
		CM_SPHERE_1 = 20,
		CM_SPHERE_2,
		CM_PLANE_1 = 30,
		CM_PLANE_2,
		CM_PLANE_SCALING,
		CM_T = 40
	};

    /// <summary>
    /// Blocks count up from explicit values: 1000 to 1011, 1020 to 1024, 2000 to 2024. Inserting a
    /// name inside a block shifts every later implicit value up to the next explicit one.
    /// </summary>
    public enum eRDSChunkID {
		RDSCI_UNKNOWN = -1,
		RDSCI_PING,
		RDSCI_CONNECT_V2 = 100,
		RDSCI_ARM = 1000,
		RDSCI_PROBE,
		RDSCI_POSITION,
		RDSCI_SCANNER_DATA,
		RDSCI_RESULT,
		RDSCI_SERVER_SHUTTING_DOWN,
		RDSCI_REFERENCE_EVENT,
		RDSCI_CAMERA,
		RDSCI_SCANNER_DATA_V2,
		RDSCI_ALL_ENVIRONMENTAL_SENSORS,
		RDSCI_SCANNER_DATA_TILE,
		RDSCI_SCANNER_DATA_V3,
		RDSCI_VIDEO_CAPTURE_FRAME = 1020,
		RDSCI_GET_USER_LEVEL,
		RDSCI_SET_USER_LEVEL,
		RDSCI_SET_STOP_MEASUREMENT_ON_OVER_LIMIT,
		RDSCI_GET_STOP_MEASUREMENT_ON_OVER_LIMIT,
		RDSCI_ON_LOGBOOK_MESSAGE = 1100,
		RDSCI_CONNECT = 2000,
		RDSCI_DISCONNECT,
		RDSCI_PLAY_MELODY,
		RDSCI_CONTROL_REMOTE_MOUSE,
		RDSCI_EXECUTE_SCRIPT,
		RDSCI_DISPLAY_CONTROL_PANEL,
		RDSCI_DISPLAY_ADVANCED_CONTROL_PANEL,
		RDSCI_UPDATE_SETTING,
		RDSCI_RESET_ARM,
		RDSCI_GET_SETTING,
		RDSCI_GET_AVAILABLE_PROBES,
		RDSCI_FORCE_PROBE,
		RDSCI_RESET_TRIGGER_COUNTER,
		RDSCI_GET_ARM_DATA,
		RDSCI_GET_PROBE_DATA,
		RDSCI_GET_SETTING_V2,
		RDSCI_UPDATE_SETTING_V2,
		RDSCI_FILTER_SOUND_ON_EVENT,
		RDSCI_GET_CAMERA_SPECS,
		RDSCI_CHANGE_PROBE_SELECTION,
		RDSCI_VIDEO_CAPTURE_START,
		RDSCI_VIDEO_CAPTURE_STOP,
		RDSCI_VIDEO_CAPTURE_GRAB_FRAME,
		RDSCI_VIDEO_CAPTURE_SUBSCRIBE,
		RDSCI_VIDEO_CAPTURE_UNSUBSCRIBE,
		RDSCI_HEAD_LIGHT_ON = 2030,
		RDSCI_HEAD_LIGHT_OFF,
		RDSCI_HAPTIC = 2040,
		RDSCI_SERVER_UP = 2050,
		/// <summary>
		/// This run goes from 2060 to RDSCI_START_CAPRI at 2076, leaving 2077 to 2079 before 2080;
		/// C# allows duplicate enum values, so a fourth new name would silently equal
		/// RDSCI_DISCOVER_TRACKERS.
		/// </summary>
		RDSCI_SET_DISPLAY_CONTENT = 2060,
		RDSCI_RELEASE_DISPLAY_CONTENT,
		RDSCI_DISPLAY_NOTIFICATION,
		RDSCI_SET_DISPLAY_CONTENT_V2,
		RDSCI_DISPLAY_PRELOAD,
		RDSCI_DISPLAY_PRELOAD_SERIALIZED,
		RDSCI_SET_DISPLAY_CONTENT_SERIALIZED,
		RDSCI_GET_DISPLAY_CAPABILITIES_SERIALIZED,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_SWIPE_UP,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_SWIPE_DOWN,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_SWIPE_LEFT,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_SWIPE_RIGHT,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_CLICKED,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_DOUBLE_CLICKED,
		RDSCI_ON_DISPLAY_TOUCHSCREEN_LONG_PRESSED,
		RDSCI_DISPLAY_PRELOAD_PROGRESS,
		RDSCI_START_CAPRI,
		RDSCI_DISCOVER_TRACKERS = 2080,
		RDSCI_CREATE_LOGFILES,
		RDSCI_TRACKER_INITIALISE,
		RDSCI_TRACKER_SHOW_OVERVIEW_CAMERA,
		RDSCI_CONTROL_ARM_MEASUREMENT_STREAM = 2100,
		RDSCI_START_MEASUREMENT = 2200,
		RDSCI_STOP_MEASUREMENT,
		RDSCI_ON_SCANNING_PROFILES,
		RDSCI_SET_SCANNING_PROFILE,
		RDSCI_TRACKER_GO_AND_MEASURE,
		RDSCI_TRACKER_POSITION_TO_TARGET,
		RDSCI_TRACKER_GET_FACE_TO_TIP_TRANSFORMATION,
		RDSCI_CONFIGURE_INSTRUMENT,
		RDSCI_ON_INSTRUMENT_CONFIGURATION_DATA,
		RDSCI_TRACKER_USE_POWERLOCK,
		RDSCI_ON_POWERLOCK_DATA,
		RDSCI_TRACKER_GET_PRISM_POSITION,
		RDSCI_TRACKER_SELECT_TARGET,
		/// <summary>
		/// Holds 2213 so the names after it keep 2214 to 2218.
		/// </summary>
		_REMOVED_RDSCI_ON_TARGET_DATA,
		RDSCI_TRACKER_SET_MEASUREMENT_PROFILE,
		RDSCI_ON_MEASUREMENT_STATUS,
		RDSCI_GET_AVAILABLE_PROBES_V2,
		RDSCI_RESTART_INSTRUMENT_CONNECTION,
		RDSCI_ON_TRIGGER_EVENT,
		RDSCI_SHOW_HIDE_AGENT = 2220,
		RDSCI_GET_MEASUREMENT_STATUS,
		RDSCI_GET_INSTRUMENT_CONFIGURATION,
		RDSCI_TRACKER_GET_POWERLOCK_USAGE,
		RDSCI_GET_SCANNING_PROFILES,
		RDSCI_ON_AVAILABLE_PROBES,
		RDSCI_ON_DC_SCRIPT_PROGRESS,
		RDSCI_DC_EXECUTE_SCRIPT,
		RDSCI_DC_CANCEL_SCRIPT,
		RDSCI_DC_APPLY_SCRIPT,
		RDSCI_DC_SYNC_SCRIPT,
		RDSCI_ON_INSTRUMENT_READY,
		RDSCI_PROBE_V2,
		RDSCI_GET_PROBE_DATA_V2,
		RDSCI_GET_WRTL_BOX = 2300,
		RDSCI_SET_WRTL_CHANNEL,
		RDSCI_ON_WRTL_BOXES
	};

    /// <summary>
    /// RDSCPS_NB_ITEMS is 11, the count of sections from 0 to 10.
    /// </summary>
    public enum eRDSControlPanelSection {
		RDSCPS_UNDEFINED = -1,
		RDSCPS_SUMMARY,
		RDSCPS_CONNECTION,
		RDSCPS_GENERAL_PARAMETERS,
		RDSCPS_PROBE,
		RDSCPS_SCANNER,
		RDSCPS_FEATURES,
		RDSCPS_ADVANCED_SETTINGS,
		RDSCPS_VIDEO_CAPTURE,
		RDSCPS_PROBE_VIEW,
		RDSCPS_PROFILE,
		RDSCPS_ACCESS_CONTROL,
		RDSCPS_NB_ITEMS
	};

    public enum eRDSDisplayOwnership {
		OwnedByNobody,
		OwnedByRDS,
		OwnedByYou,
		OwnedByAnotherApplicationSoftware
	};

    /// <summary>
    /// One bit per event, bits 0 to 29, so events combine in one int: BUTTON_1_WENT_UP (4096) |
    /// BUTTON_1_WENT_DOWN (32768) = 36864.
    /// </summary>
    public enum eRDSEvent {
		EVENT_SYNC = 1 << 0,
		EVENT_PROBE_1 = 1 << 1,
		EVENT_PROBE_2 = 1 << 2,
		EVENT_BEAM1_BLCK_FWD = 1 << 3,
		EVENT_BEAM1_UNBLCK_FWD = 1 << 4,
		EVENT_BEAM1_BLCK_BCKWD = 1 << 5,
		EVENT_BEAM1_UNBLCK_BCKWD = 1 << 6,
		EVENT_BEAM2_BLCK_FWD = 1 << 7,
		EVENT_BEAM2_UNBLCK_FWD = 1 << 8,
		EVENT_BEAM2_BLCK_BCKWD = 1 << 9,
		EVENT_BEAM2_UNBLCK_BCKWD = 1 << 10,
		EVENT_OVER_LIMIT = 1 << 11,
		EVENT_BUTTON_1_WENT_UP = 1 << 12,
		EVENT_BUTTON_2_WENT_UP = 1 << 13,
		EVENT_BUTTON_3_WENT_UP = 1 << 14,
		EVENT_BUTTON_1_WENT_DOWN = 1 << 15,
		EVENT_BUTTON_2_WENT_DOWN = 1 << 16,
		EVENT_BUTTON_3_WENT_DOWN = 1 << 17,
		EVENT_BUTTON_1_DOWN_LONG = 1 << 18,
		EVENT_BUTTON_2_DOWN_LONG = 1 << 19,
		EVENT_BUTTON_3_DOWN_LONG = 1 << 20,
		EVENT_EASY = 1 << 21,
		EVENT_EXTERNAL_SWITCH_WENT_UP = 1 << 22,
		EVENT_EXTERNAL_SWITCH_WENT_DOWN = 1 << 23,
		EVENT_EXTERNAL_SWITCH_DOWN_LONG = 1 << 24,
		EVENT_EXTERNAL_TRIGGER = 1 << 25,
		EVENT_SCANNING_START = 1 << 26,
		EVENT_SCANNING = 1 << 27,
		EVENT_SCANNING_STOP = 1 << 28,
		EVENT_PREVIEWING = 1 << 29
	};

    public enum eRDSPlaySoundPriority {
		RDSPSP_PLAY_NOW,
		RDSPSP_ENQUEUE
	};

    public enum eRDSRemoteMouseBits {
		RDSRMB_SILENT = 1
	};
}
