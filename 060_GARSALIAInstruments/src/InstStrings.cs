/*
 * Collects string constants, grouped by comment, for instrument button sets, measurement and
 * trigger modes, scan, level and power parameters, connection settings and button commands. Every
 * member is a const, so the C# compiler copies each value into every assembly that references it,
 * and a changed value only reaches those assemblies once they are rebuilt. A second static class
 * holds two more constants apart from the first. Neither class holds state or runs any code.
 */
namespace GARSALIA.Instruments;

/// <summary>
/// The class is static and holds only const fields, so it is never instantiated and each value is
/// read as InstStrings plus the member name.
/// </summary>
public static class InstStrings
{
    public const string TProbeButtons = "TProbe/Remote Buttons";
    public const string RDSArmButtons = "RDS Arm Buttons";
    public const string VelnonorArmButtons = "Velnonor Arm Buttons";
    public const string VelnonorTrackerButtons = "Velnonor Tracker Buttons";
    public const string FakeButtons = "Fake Buttons";
    /// <summary>
    /// The value does not repeat the member name: this one reads "AP Buttons" and the next reads
    /// "AT Remote Buttons", so a text search for the member name will not find the string.
    /// </summary>
    public const string AlrinorAS1ScannerButtons = "AP Buttons";
    public const string AlrinorRemoteButtons = "AT Remote Buttons";

    // Single measurements and auto measurements
    public const string SinglePoint = "Single Point";
    public const string Stationary = "Stationary";
    public const string SampleTime = "Sample Time";
    public const string MeasTimeSec = "MeasTime Sec";
    public const string Accuracy = "Accuracy";
    public const string Sigma = "Sigma";
    public const string Outdoor = "Outdoor";
    public const string TwoFace = "Two Face";

    // Mode
    public const string StablePoints = "Stable Points";
    public const string StableSpace = "Stable Space";
    public const string StableTime = "Stable Time";

    // Spatial point triggered
    public const string StablePtTriggerDist = "Trigger Distance";

    // Continuous
    public const string ContinuousDistance = "Continuous Distance";
    public const string Increment = "Increment";

    // Spatial
    public const string SpatialScan = "Spatial Scan";
    public const string Separation = "Separation";
    public const string StableStart = "Stable Start";
    /// <summary>
    /// This value begins with the whole value of StableStart, so "Stable Start for
    /// SMR".StartsWith("Stable Start") is true and only an exact comparison separates the two.
    /// </summary>
    public const string StableStartForSMR = "Stable Start for SMR";

    // Timed
    public const string ContinuousTime = "Continuous Time";
    public const string TimeSeparation = "Time Separation";
    public const string Frequency = "Frequency";

    // External Triggered
    public const string ExternalTrigger = "External Trigger";
    public const string CustomTrigger = "Custom Trigger";
    public const string TouchTrigger = "Touch Trigger";

    // Spatial Tracking
    public const string Freq = "Freq";
    /// <summary>
    /// This value has no space, unlike "Spatial Scan", so the two spellings are different strings.
    /// </summary>
    public const string SpatialTracking = "SpatialTracking";

    // For various uses
    public const string AutoScan = "AutoScan";
    public const string Fast = "Fast";
    public const string Standard = "Standard";
    public const string Precise = "Precise";

    // For meas methods
    public const string ATR = "ATR";
    public const string Tracking = "Tracking";

    // for send update and tracking
    public const string TrackOnly = "TrackOnly";
    public const string SendUpdates = "SendUpdates";

    // send update
    public const string Measure = "Measure";

    // probing offsets
    public const string VProbeOffsets = "V-Probe Offsets";

    //target search
    public const string FindTarget = "Find Target";
    public const string WaitForTarget = "Wait for Target";
    public const string TargetSearch = "Target Search";
    /// <summary>
    /// This value and the next two are compact camel-case keys, not spaced words like the rest of
    /// the group, and none of them equals its member name.
    /// </summary>
    public const string ApproximateDistance = "approxDist";
    public const string SearchRadius = "searchRad";
    public const string TimeOut = "timeOut";

    /// <summary>
    /// The underscore is only in the member name, and the value uses a space.
    /// </summary>
    public const string Change_Face = "Change Face";
    public const string Sleep = "Sleep";
    public const string ShutDown = "Shut Down";
    public const string ToggleLaserOnOff = "Toggle Laser On/Off";
    /// <summary>
    /// The leading "- " and trailing " -" belong to the value itself, so a trimmed form is a
    /// different string.
    /// </summary>
    public const string TPWizardCommands = "- TP Wizard Commands -";
    public const string ShowButtonFcns = "Show Button Functions";

    // clearance
    public const string SetProbingOffsetFrame = "Set Probing Offset Frame";

    // scan parameters
    public const string DwellTime = "DwellTime";
    public const string Samples = "Samples";
    /// <summary>
    /// The value ends in upper-case "MS", while the member name ends in "Ms".
    /// </summary>
    public const string IntervalMs = "IntervalMS";

    // bubble level params
    public const string ThresholdDeg = "ThresholdDeg";
    public const string VirtualLevel = "Virtual Level";
    public const string ThinningFactor = "ThinningFactor";

    // trimble scan stuff
    public const string PointToPoint = "Point to Point";
    public const string LineToLine = "Line to Line";
    public const string ReferenceDistance = "Reference Distance";
    public const string MaxAngle = "Max Angle";
    public const string CloseGapSize = "Close Gap Size";
    public const string ExposureTime = "Exposure Time";
    public const string LineWidth = "Line Width";
    public const string ReflectionFilter = "Reflection Filter";
    public const string PerimetersFromFaces = "Perimeters From Faces";
    public const string PerimetersFromPoints = "Perimeters From Points";
    /// <summary>
    /// The value "Add Perimeter to OVC" shares no wording with the member name, so a search for one
    /// will not find the other.
    /// </summary>
    public const string SelectPerimeters = "Add Perimeter to OVC";
    public const string SeparateFeatures = "Separate Features";
    public const string LinesFromFaces = "Lines From Faces";
    public const string LinesFromPoints = "Lines From Points";
    public const string PatchesFromPoints = "Patches From Points";
    public const string PatchSize = "Patch Size";
    public const string ViewUpdateOVC = "View/Update OVC";
    public const string DefineViewOVC = "Define/View OVC";
    public const string SetFromOVC = "Set from OVC";

    /// <summary>
    /// Full, Middle, Low and Adaptive sit here, while Medium and High sit with the tracker button
    /// commands further down.
    /// </summary>
    public const string Full = "Full";
    public const string Middle = "Middle";
    public const string Low = "Low";
    public const string Adaptive = "Adaptive";


    // AS1 and similar
    public const string HzResolution = "HzResolution";
    public const string VResolution = "VResolution";
    public const string MinDistance = "MinDistance";
    public const string MaxDistance = "MaxDistance";

    // LMFScanner Action
    public const string DefineScanRegion = "DefineScanRegion";
    public const string ReadAndSetLeft = "ReadAndSetLeft";
    public const string ReadAndSetRight = "ReadAndSetRight";
    public const string HzLeft = "HzLeft";
    public const string HzRight = "HzRight";
    public const string Hz = "Hz";
    public const string VUpper = "VUpper";
    public const string VLower = "VLower";
    public const string V = "V";

    // LMFDistanceMeasurement Action
    public const string ReadDistance = "ReadDistance";
    public const string Distance = "Distance";

    // power
    public const string SensorPower = "Sensor";
    public const string ControllerPower = "Controller";
    public const string GeneralPower = "Power";

    // Tracker button commands
    public const string MemoryType = "MemoryType";
    /// <summary>
    /// The value is "SDCard", with both letters of SD upper case, unlike the member name.
    /// </summary>
    public const string SdCard = "SDCard";
    public const string Internal = "Internal";
    public const string UseCamera = "UseCamera";
    public const string Medium = "Medium";
    public const string High = "High";

    public const string Yes = "Yes";
    public const string No = "No";

    public const string LaserPlumbed = "LaserPlumbed";
    public const string AutoCollimationLamp = "AutoCollimationLamp";
    public const string Enable = "Enable";

    // Velnonor Arm Buttons
    public const string RDSControlPanel = "RDS Control Panel";
    public const string RunAlignment = "Run Alignment";
    public const string RunProbeCheck = "Run Probe Check";
    public const string ToggleArmSounds = "Toggle Arm Sounds";
    /// <summary>
    /// These three values are the bare words "Edge", "Feature" and "Surface", without the
    /// ScannerProfile prefix of their names.
    /// </summary>
    public const string ScannerProfileEdge = "Edge";
    public const string ScannerProfileFeature = "Feature";
    public const string ScannerProfileSurface = "Surface";
    public const string SwitchToScanning = "Switch to Scanning";
    public const string SwitchToProbing = "Switch to Probing";
    public const string EditArmSettings = "Edit Arm Settings";
    /// <summary>
    /// The View prefix of this member name and the next is not part of either value.
    /// </summary>
    public const string ViewTemperatureStability = "Temperature Stability";
    public const string ViewArmDiagnostics = "Diagnostics";


    // Alrinor AT buttons.

    public const string Probe = "Probe";
    public const string IProbe = "iProbe";
    public const string Scanner = "Scanner";
    /// <summary>
    /// Distinct from Scanner above: "Kreon Scanner" contains "Scanner" but is a different string.
    /// </summary>
    public const string Kreon_Scanner = "Kreon Scanner";
    public const string Scanner_Sphere_Calibration = "Scanner Sphere Calibration";
    /// <summary>
    /// The value starts with "Pop", which the member name lacks.
    /// </summary>
    public const string Video_Setup = "Pop Video Setup";
    public const string Scanner_Properties = "Scanner Properties";
    public const string DeviceClass = "DeviceClass";
    public const string DeviceConfigDetails = "DeviceConfigDetails";
    public const string Motorized = "Motorized";
    public const string LaserPointer = "LaserPointer";
    public const string PowerSearch = "Power Search";
    public const string Egl = "EGL";
    public const string LaserPointerOn = "Laser Pointer ON";
    public const string LaserPointerOff = "Laser Pointer OFF";
    public const string TiltCompensatorOn = "Tilt Compensator ON";
    public const string TiltCompensatorOff = "Tilt Compensator OFF";
    /// <summary>
    /// The value "Power Instrument Off" uses different wording from the member name, as does "Data
    /// Transfer Settings" below for DataTransferOptions.
    /// </summary>
    public const string PowerOff = "Power Instrument Off";
    public const string ShowVideoCamera = "Show Camera Video";
    public const string ShowRelativeMotion = "Show Relative Motion";
    public const string SingleShotAutoFocus = "Single Shot Autofocus";
    public const string Acquire = "Acquire";
    public const string TrackingOn = "Tracking ON";
    public const string TrackingOff = "Tracking OFF";
    public const string DataTransferOptions = "Data Transfer Settings";
    public const string ComPort = "COM Port";
    public const string IP = "IP";
    public const string WiFi = "WiFi";
    public const string WiredEthernet = "Wired Ethernet";
    public const string USB = "USB";
    public const string SerialNum = "Serial #";
    public const string UseMfcrConnParams = "Use Mfcr Settings";
    public const string ExtensionPack = "Extension Pack";
}

/// <summary>
/// These constants are kept outside InstStrings, so they are reached through this class name rather
/// than through InstStrings.
/// </summary>
public static class InstStringsNonTranslatable
{
    // AS1 and similar
    public const string AlrinorTScanScannerParameters = "Alrinor TScan Scanner Parameters";
    public const string AlrinorRDSScannerParameters = "Alrinor RDS Scanner Parameters";
}
