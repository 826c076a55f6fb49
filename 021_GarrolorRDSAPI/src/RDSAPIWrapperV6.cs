using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Garrolor.RDS_API
{
    #region API Structures
    /// <summary>
    /// Sequential layout with Pack = 4 must match the native header byte for byte; reordering,
    /// adding or resizing any field in these structs shifts every later field for the native side.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sDisplayColor // Corresponds to RDS_H_DISPLAY_COLOR
    {
        /// <summary>
        /// Three bytes with no padding of their own; inside a larger struct, Pack = 4 may insert
        /// padding after this struct.
        /// </summary>
        public byte Red;                // Red color level ratio (between 0 and 255)
        public byte Green;              // Green color level ratio (between 0 and 255)
        public byte Blue;               // Blue color level ratio (between 0 and 255)
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sDisplayPosition // Corresponds to RDS_H_DISPLAY_POSITION
    {
        /// <summary>
        /// The ranges imply a 160 by 24 cell display; a byte holds every legal value, so
        /// out-of-range values are not rejected here.
        /// </summary>
        public byte X;                  // X position from 0 (left border) to 159.
        public byte Y;                  // Y position from 0 (top border) to 23.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sDisplaySize // Corresponds to RDS_H_DISPLAY_SIZE
    {
        /// <summary>
        /// Zero is below the stated minimum for both dimensions, so a default-initialized size is
        /// not a valid size.
        /// </summary>
        public byte Width;              // Width from 1 to 160.
        public byte Height;             // Height from 1 to 24.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSAllEnvironmentalSensors // Corresponds to RDS_H_ALL_ENVIRONMENTAL_SENSORS
    {
        /// <summary>
        /// Field order fixes which native sensor each slot receives; the five entries must stay in
        /// this order.
        /// </summary>
        public sRDSEnvironmentalSensor ExternalTemperature;
        public sRDSEnvironmentalSensor BaseTemperature;
        public sRDSEnvironmentalSensor AmbientTemperature;
        public sRDSEnvironmentalSensor AmbientPressure;
        public sRDSEnvironmentalSensor AmbientHumidity;
        // RESERVED
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
        byte[] Reserved;               // Reserved bytes.
    }
    /// <summary>
    /// CharSet.Unicode makes every ByValTStr field here occupy two bytes per character, so
    /// SizeConst counts characters, not bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSArm // Corresponds to RDS_H_ARM
    {
        public byte HardwareVersion;           // Arm's hardware version.
        public byte MajorFWVersion;            // Arm's software version.
        public byte MinorFWVersion;            // Arm's software subversion.
        /// <summary>
        /// With Pack = 4 the three bytes above are followed by one padding byte before this uint.
        /// </summary>
        public uint NbAxis;                    // Number of axis.
        public uint Tube1Length;               // First tube length.
        public uint Tube2Length;               // Second tube length.
        /// <summary>
        /// Example: a raw level of 80 divided by 160.8 gives about 0.5.
        /// </summary>
        public byte BatteryLevel;              // Battery level (can be divided by 160,8 for the percentage).
        public byte ExternalTemperature;       // Tracker's external temperature.
        public byte AudioVolumeLevel;          // Tracker's audio volume level.
        /// <summary>
        /// Forty characters including the terminator; longer text is cut off when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string SerialNumber;            // Arm's serial number.
        public eRDSArmType ArmType;            // Arm's type.
        public uint NbComponents;              // Number of components equipping the arm.
        /// <summary>
        /// Fixed at 12 entries whatever NbComponents says; only the first NbComponents entries are
        /// meaningful.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public UInt64[] Components;            // Components serial numbers (if any)
        public eArmStatus ArmStatus;           // Arm's status.
        public uint ArmID;                     // Arm's ID. Only !=0 for arms connected via a roomsystem.
        /// <summary>
        /// ByValTStr sizes such as 101, 41 and 81 include the null terminator, leaving 100, 40 and
        /// 80 usable characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ArmStatusText;           // Message attached to the current arm status. WARNING: Deprecated in RDSAPI V2.3 use eRDSSetting.GetArmCurrentStatus instead
        public eArmType NCAArmType;            // Arm's generic type.
        public byte IsRemoteMouseON;           // Remote Mouse state.
        public byte ArmReset;                  // Triggers arm reset (corresponding to a 360 error in most cases). Value is meaningful only on RDSAPIv2.1.
        /// <summary>
        /// The array must hold exactly 8 bytes when marshaled to native code, or marshaling fails.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] AxisReset;               // If ArmReset is set to TRUE, this provides the number of the axis that made the reset occur. AxisReset[0] == 2 means simple reset, Any other AxisReset[0] value mean normal event. Value is meaningful only on RDSAPIv2.1.
        public byte bVideoCaptureRunning;      // A video capture stream is running somewhere (any client) (should be ignored, use GetVideoCaptureConfig instead)
        public byte bHeadLightOn;              // Tracker's head light is on
        public uint dwVolume;                  // Tracker's volume
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string ProfileName;             // Name of the currently applied thermal profile
        public ePerformanceLevel PerformanceLevel;  // eRDSSetting.GetPerformanceLevel (read only)
        public eArmVersion ArmVersion;              // Arm's version.
        public eHomePosition HomePosition;          // Arm's true Home pose (read only)
        public byte EquippedWithWristDisplay;       // Wrist screen location
        public eRDSAudioOutput AudioOutputType;     // Get output configuration of sound frames (read only)
        public eInstrumentBrand InstrumentBrand;    // Instrument brand component location
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string Name;                         // Name
        /// <summary>
        /// Trailing padding that keeps the managed size equal to the native size; removing it
        /// changes the struct length.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public byte[] Reserved;                     // Reserved
    }
    /// <summary>
    /// Header that precedes a chunk payload; ChunkSize gives the payload length to read after it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct sRDSChunk
    {
        public eRDSChunkID ChunkID;   // ChunkID.
        public int Parameter1;        // Additional info 1.
        public int Parameter2;        // Additional info 2.
        public int ChunkSize;         // Chunk size (in bytes).
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] Reserved;      // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSClient // Corresponds to RDS_H_CLIENT
    {
        // If => RDSAPIv1.0 , just use RDSClient.hwnd
        public uint hwnd;             // Window handle... If the program has a windows handle.
        public uint extendedData;     // EXTENDED_DATAAPIv2.1 : Only used for RDSAPIv2.2. (Provides extended information on client connexion). May be used in the future
        public int RemoteMouseOn;    // CMR corresponding to this program?
        public uint Sound;            // EXTENDED_DATAAPIv2.1 : RDSAPIv2.2 only. If != -1, lowword provides the frequency in Hz, and highword the duration of the sound in milliseconds, sent by the program every 30 seconds to maintain the connexion.
        public uint freq;             // EXTENDED_DATAAPIv2.1 : Only used for RDSAPIv2.2. If Sound !=-1, Frequency of the sound in Hz (min 37)
        public uint dur;              // EXTENDED_DATAAPIv2.1 : Only used for RDSAPIv2.2. If Sound !=-1, Duration of the sound in ms.
        public uint reserved;         // Reserved
    }

    /// <summary>
    /// Not Unicode and holds no strings, so layout depends only on the numeric fields and fixed
    /// arrays.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSConnect	// corresponds to RDS_H_CONNECT
    {
        /// <summary>
        /// The version value selects the authentication mode listed below; the value must match
        /// what the service expects.
        /// </summary>
        public uint RDSAPIVersion;		    // must be filled with a specific version into RDS_API.AuthentificationService
        // AUTHENTIFICATION_SIMPLE			= 0x00000100;
        // AUTHENTIFICATION_BASE64			= 0x00000200;
        // AUTHENTIFICATION_EXTENDEDAPI		= 0x00000300;
        // AUTHENTIFICATION_OTHER			= 0x00000FFF;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] AuthenticationValue;  // 8 bytes, value of AUTHENTIFICATIONVALUE_BASE64 if using RDSAPI_BASE64
        public uint ExtendedData;         // EXTENDED_DATAAPIv2.1 : (see RDSClient->extendedData for more information)
        /// <summary>
        /// A plain bool marshals as a 4-byte Win32 BOOL by default, which matches a native
        /// int-sized field.
        /// </summary>
        public bool UnicodeCharset;         // EXTENDED_DATAAPIv2.1 : Set to true if you want RDSAPI to use the UNICODE text representation, else set to false, in most cases true is valid.
        /// <summary>
        /// The byte array fields must be allocated to their exact SizeConst length before this
        /// struct is passed to native code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 252)]
        public byte[] Reserved;             // Reserved
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSDiscoverTrackers // Corresponds to RDS_H_DISCOVER_TRACKERS
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string Name;                  // Tracker's name.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string SerialNumber;          // Tracker's serial number.
        /// <summary>
        /// Sixteen characters fit a dotted IPv4 address plus terminator; an IPv6 address does not
        /// fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IPAddress;             // Tracker's IP address.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string Type;                  // Tracker's hardware version/type.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string Comment;               // Misc. info about the tracker.
    }
    /// <summary>
    /// Image and text field arrays must be allocated with exactly the constant counts below before
    /// marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSDisplayContent
    {
        public const int kDisplayMaxImageFieldsCount = 3;
        public const int kDisplayMaxTextFieldsCount = 20;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = kDisplayMaxImageFieldsCount)]
        public sRDSImageField[] ImageField;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = kDisplayMaxTextFieldsCount)]
        public sRDSTextField[] TextField;
    }

    /// <summary>
    /// No StructLayout attribute, so it uses the default sequential layout for structs.
    /// </summary>
    public struct sRDSDisplayNotification // Corresponds to RDS_H_DISPLAY_NOTIFICATION
    {
        public eRDSDisplayOwnership Ownership;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSEnvironmentalSensor // Corresponds to RDS_H_ENVIRONMENTAL_SENSOR
    {
        /// <summary>
        /// Unlike the display fields, this bool has no I1 marshaling, so it occupies four bytes.
        /// </summary>
        public bool Valid;
        /// <summary>
        /// Timestamp and Value are meaningful only when Valid is true.
        /// </summary>
        public UInt64 Timestamp;
        public float Value;
        public eSensorUnit Unit;
        public eESComingFrom ComingFrom;
        // RESERVED
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        private byte[] Reserved;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSForceProbe // Corresponds to RDS_H_FORCE_PROBE
    {
        public UInt64 ProbeID;          // Current probe's ID.
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Reserved;        // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSImageField // Corresponds to RDS_H_DISPLAY_IMAGE_FIELD
    {
        /// <summary>
        /// Marshaled as a single byte to match a one-byte native flag instead of the default
        /// four-byte BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool Visible;
        public sDisplayPosition Position;
        public eDisplayImageId ImageId;
    }

    /// <summary>
    /// Positions are in meters; any conversion to other units must happen on the managed side.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSPosition // Corresponds to RDS_H_POSITION
    {
        // Ball position
        public uint EventType;          // The 10th bit informs of the Probe Button's state and the 9th bit informs of the Stylet's state.
        public uint RecordTime;         // Timestamp of the event.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ProbeXYZ;       // XYZ of position expressed in the local system [METERS]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ProbeMatrixX;   // Probe system's X axis defined in local system.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ProbeMatrixY;   // Probe system's Y axis defined in local system.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ProbeMatrixZ;   // Probe system's Z axis defined in local system.
        // Tip position
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ArmXYZ;         // XYZ of Tip in the global (measurement) system [METERS]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ArmMatrixX;     // Arm system's X axis defined in the global (measurment) system.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ArmMatrixY;     // Arm system's Y axis defined in the global (measurment) system.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ArmMatrixZ;     // Arm system's Z axis defined in the global (measurment) system.
        // Encoders and buttons
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public double[] Angles;         // Angles in radians. If Angles[n]=-123456789.0, the Angles structure contains no valid for that rank, which means that this device doesn't have as many axes.
        public uint VertexID;           // Used as a counter or index
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] AnalogValues;     // 16-bits structure of AnalogValues
        public uint NbLatches;          // Number of ULC (Universal Latch Connector) attached.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ButtonsStates;   // Probe's buttons
        public byte ExternalSwitchState; // State of socket External Switch'n_Sleep
        /// <summary>
        /// Stays zero except for a stop issued during vertex picking.
        /// </summary>
        public uint TriggerIndex;           // Only gets a non-null value when a STOP command (initiated for vertex pick only).
        // Extra
        public double ProbeMovementSpeed;   // Velocity in meters per seconde.
        public double Precision;            // Precision of the probe.
    }

    /// <summary>
    /// Contains SYSTEMTIME and Unicode strings, so it can only be marshaled with those types'
    /// native layouts in mind.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSProbe // Corresponds to RDS_H_PROBE_INFO (V2.3)
    {
        public double BallDiameter;      // Ball diameter in meters
        public double Length;           // Length in meters
        public UInt64 ID;                // Probe's ID.
        public eProbeType ProbeType;        // eRDSProbeType.eStylet or eRDSProbeType.eSphereRuby.
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 41)]
        public string TypeName;            // Probe's Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 81)]
        public string Name;                 // Probe's Name
        public SYSTEMTIME CreationDateTime;
        public SYSTEMTIME UpdateDateTime;
        public float CalculationResult;     // Precision/tip radius (Not for User's data)
        public uint StatusBits;
        public int Index;                   // (Read only) Index of the probe in the list of loaded probes
        public uint PLOC;
        public double b1rx;
        public double b2rx;
        public uint PCOD;
        public double XDeviation;
        public double YDeviation;
        public int SubType;                 // (Read only) eRDSProbeSubType.eRuby or eRDSProbeSubType.eShortStylet
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string PartNumber;         // Part number of the probe
        public uint Version;                // Internal use for autocalibration and autoprecision system
        public float Size;                  // size in Meters
        public uint Capabilities;           // Mask containing the eCapabilityMask⇒
        public eRDSCalibMethod CalibrationMethod;  // (Read only) The calibration method used for this probe. Check probe capabilities to know the method.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public float[] CalculationResults;  // Contains the residuals of each calibration point. => CalculationResult = biggest residual from CalculationResults.
        public UInt64 TipID;             // Tube or Ball ID, if hardware protection is used.
        public SYSTEMTIME TipCompensationTime; // Date/time of latest compensation - local time (caution, use GetTipInfo instead)
        public eTipType TipType;                     // Type of extension/tip
        public byte FaceNumber;                       // Face number if service tip with mark
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 35)]
        public byte[] Reserved;                     // Reserved.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSReference
    {
        public UInt64 ID;
        public bool Engaged;
        public eRefType RefType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
        public string PartName;
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 382)]
        private byte[] Reserved;                     // Reserved.
    }
    /// <summary>
    /// Sent before NbPoints scanner points; read the header first to know how many points follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSScannerHeader // Corresponds to RDS_H_SCANNER_HEADER
    {
        public uint NbPoints;                     // number of points in the capture
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] CameraVector;			   // Vector from laser to camera. The angle between this vector and the laser axis must be 15°
        public float ExposureTime;                 // (ms)
        public float LaserPower;                   // (mW)
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] AverageScannerXYZ;         // Average of the points in scanner coordinates
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] AverageSystemXYZ;          // Average of the points in arm's reference system
        // RESERVED
        public uint IntensitiesAvailable;		   // Boolean indicating whether intensities are added to the scan
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 204)]
        public byte[] Reserved;                    // Reserved bytes.
    }
    /// <summary>
    /// Each capture point has a fixed size, so NbPoints times this size gives the payload length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSScannerPoint // Corresponds to RDS_H_SCAN_POINT
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] ScannerXYZ;     // Point's coordinates in Scanner system.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public double[] SystemXYZ;      // Point's coordinates in Arm's reference system.
        public byte Intensity;         // Laser intensity (0-255)
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
        public byte[] Reserved;        // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSScript // Corresponds to RDS_H_SCRIPT
    {
        /// <summary>
        /// The four geometry fields are ignored but must remain so the later fields keep their
        /// native offsets.
        /// </summary>
        public int X;                 // Non significant value.
        public int Y;                 // Non significant value.
        public int Width;             // Non significant value.
        public int Height;            // Non significant value.
        public eRDSScriptType ScriptType;      // DEPRECATED (use eRDSSetting.SCRIPT_TYPE_FILTER instead)
        public eRDSCalibMethod Method;         // DEPRECATED (use eRDSSetting.CALIBRATION_METHOD instead)
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Reserved;        // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSSetting // Corresponds to RDS_H_SETTING,
    {
        /// <summary>
        /// Legacy form: Value is a fixed 257-byte, null-terminated character buffer, so the text
        /// can use at most 256 bytes.
        /// </summary>
        public eRDSSetting ID; // Enum eRdsSetting describes all possibilities available for that parameter.
        /// <summary>
        /// DEPRECATED in favor of sRDSSettingV2
        /// This corresponds to char Value[257]
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 257)]
        public byte[] Value; // Parameter value.
    }
    /// <summary>
    /// ReturnedValueType tells how the value that comes back for this setting is to be read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSSettingV2 // Corresponds to RDS_H_SETTING_V2
    {
        public eRDSSetting ID; // Enum eRdsSetting describes all possibilities available for that parameter.
        public int iParam1;
        public int iParam2;
        public eRDSSettingValueType ReturnedValueType;
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        private byte[] Reserved; // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSSound // Corresponds to RDS_H_SOUND (V2.2)
    {
        public eRDSSounds Sound;                // Sound played on implicit frame. 
        public bool bStored;                    // Stored in the tracker.
        public uint Frequency;                  // Frequency in Hertz.
        public uint Duration;                   // Time in milliseconds.
        /// <summary>
        /// Zero does not mute the sound; it means the tracker's current volume is used.
        /// </summary>
        public uint Volume;                     // Volume from 0 to RDS_H_VOLUME in most cases. If 0; use current RDSTracker volume, else set volume.
        /// <summary>
        /// The priority decides which sounds may interrupt others, so a hard point sound can only
        /// be stopped by another hard point.
        /// </summary>
        public eRDSPlaySoundPriority Priority;  // None stop hard point sound. Hard Point stops all played sounds but can be stopped only by another Hard Point, warning and indications sounds cannnot be stopped.
        public eRDSAudioOutput Output;          // Audio Output configuration.
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
        public byte[] Reserved;            // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
    public struct sRDSTextField // Corresponds to RDS_H_DISPLAY_TEXT_FIELD
    {
        /// <summary>
        /// Display text holds up to 32 characters; the marshaled buffer adds one for the
        /// terminator.
        /// </summary>
        public const int kDisplayTextMaxSize = (32);
        [MarshalAs(UnmanagedType.I1)]
        public bool Visible;
        public sDisplayPosition Position;
        public sDisplaySize Size;
        public sDisplayColor TextColor;
        /// <summary>
        /// Text longer than 32 characters is cut off when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (kDisplayTextMaxSize + 1))]
        public string Text;
    }

    /// <summary>
    /// The two ushort fields pack into four bytes, so this header has no internal padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSTileHeader // Corresponds to RDS_H_TILE_HEADER
    {
        public ushort Width;            // width of the tile image.
        public ushort Height;           // height of the tile image.
        public uint NbValidPoints;     // number of valid points in the tile
        public uint FrameNumber;       // frame number in the provided tile
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSTilePoint
    {
        /// <summary>
        /// Single-precision floats here, unlike the double coordinates in scanner points.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] SystemXYZ;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSVideoCaptureFrame // Corresponds to RDS_H_VIDEO_CAPTURE_FRAME
    {
        public eRDSVideoCaptureImageFormat ImageFormat; // If set to eRDSVideoCaptureImageFormatJPEG, image is JPEG encoded, else it is a raw bitmap with format eRDSVideoCaptureImageFormat
        /// <summary>
        /// The size includes the header, so the pixel data length is this value minus the header
        /// size.
        /// </summary>
        public UInt64 dwFrameSize;                   // Total frame size (header+pixels data)
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        private byte[] byReserved;                  // Reserved bytes.
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct sRDSVideoCaptureGrabFrame // Corresponds to RDS_H_VIDEO_CAPTURE_GRAB_FRAME
    {
        public eRDSVideoCaptureFrameDestination Destination;    // inform where to copy the RDS_H_VIDEO_CAPTURE_FRAME
        // Reserved
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Reserved;                                 // Reserved bytes.
    }
    #endregion
}
