/*
 * Defines the packets that travel through an InstrumentConnector's queues. InstPak is the base and
 * carries the sending connector. Each subclass is one message, and most hold only public payload
 * fields. The connector stamps Connector on each packet as it enqueues it, so a handler tells
 * messages apart by casting to the runtime subclass. Several enums give one number several names,
 * so code using different vocabularies compares equal on the same value.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Framework;
using GARSALIA.Instruments;

namespace GARSALIA.Backplane
{
    /// <summary>
    /// Base of every packet and has no payload of its own; a subclass with no fields, such as
    /// InstPakReadyForData, differs from others only by its runtime type.
    /// </summary>
    public class InstPak
    {
        /// <summary>
        /// AddToIncomingQueue and AddToOutgoingQueue set this just before enqueueing, replacing any
        /// earlier value; it stays null until then.
        /// </summary>
        public InstrumentConnector Connector { get; set; }
    }
    public class InstPakStatusChanged : InstPak { public StatusChangedEventArgs args; }
    public class InstPakPowerSourceUpdate : InstPak { public PowerSource powerSourceInfo; }
    public class InstPakConnectionAttributesUpdate : InstPak { public ConnectionAttributes attributesUpdate; }
    public class InstPakPopUIwithOkButton : InstPak { public InstrumentAction contents; public String labelForOKButton; }
    public class InstPakRequestInstToWorld : InstPak { }
    public class InstPakRequestInstToWorking : InstPak { }
    public class InstPakNextFeature : InstPak { }
    public class InstPakWeatherReport : InstPak { public WeatherStationData weather; }
    public class InstPakReadyForData : InstPak { }
    public class InstPakProbeMeasurement : InstPak { public Measurement data; }
    /// <summary>
    /// SendLastUpdateAsMeasurement enqueues this right after the InstPakProbeMeasurement it builds
    /// from the last update.
    /// </summary>
    public class InstPakProbeMeasurementAsUpdateLatch : InstPak { }
    public class InstPakProbeUpdate : InstPak { public Measurement data; }
    /// <summary>
    /// OnProbeUpdateProcessingCompleted enqueues this.
    /// </summary>
    public class InstPakProbeUpdateLatch : InstPak { }
    public class InstPakPopBubbleLevelUI : InstPak
    {
        public String name;
        public int warning;
        public int error;
        public String xLabel;
        public String yLabel;
        /// <summary>
        /// Null unless the sender names an angle unit; onlyX defaults to false, so both axes apply
        /// unless it is set.
        /// </summary>
        public UnitOfAngle.UnitType? reportedIn=null;
        public bool onlyX=false;
    }
    public class InstPakLevelData : InstPak
    {
        public bool outOfRange;
        public double levelX;
        public double levelY;
    }
    public class InstPakLevelMeasurement : InstPak { public NTransform levelFrame; }
    public class InstPakPowerLockToggled : InstPak { public bool PowerLockEnabled; }
    public class InstPakDriveCompleted : InstPak { public bool DriveSuccessful; }
    public class InstPakSearchCompleted : InstPak { public bool SearchSuccessful; }
    public class InstPakProbeButton : InstPak { public ProgrammableButton button; }
    public class InstPakProbeTipChange : InstPak
    {
        public double radius;
        public String name;
        public bool userSelectable;
        public targetType tgtType;
    }
    public class InstPakMeasureProfileChange : InstPak { public String name; }
    public class InstPakScanMeasurement : InstPak { public Measurement data; }
    public class InstPakScanUpdate : InstPak { public Measurement data; }
    public class InstPakMeshData : InstPak { public Measurement data; }
    public class InstPakMeasurementFile : InstPak
    {
        public string filePath;
        public MeasuredFileType measuredFileType;
    }
    public class InstPakScanSignal : InstPak
    {
        /// <summary>
        /// Aliases share numbers: ScannerOn, toggleOnScanningMode, END and On are all 0, ScannerOff
        /// is 1, ScanStarted 2 and ScanStopped 3. So Signal.END == Signal.On is true, two case
        /// labels for aliased names in one switch do not compile, and ToString on a value may give
        /// any of its names.
        /// </summary>
        public enum Signal
        {
            ScannerOn,
            ScannerOff,
            ScanStarted,
            ScanStopped,
            /// <summary>
            /// Idle is pinned to 5, so 4 has no name; casting 4 to Signal still compiles and yields
            /// an unnamed value.
            /// </summary>
            Idle = 5,
            toggleOnScanningMode = ScannerOn,
            toggleOffScanningMode = ScannerOff,
            startScan = ScanStarted,
            stopScan = ScanStopped,
            Started = ScanStarted,
            Ended = ScanStopped,
            // The view model's names: END enters scanner mode (ColorScan) and BEGIN leaves it;
            // BEGIN_SCANNING and END_SCANNING start and stop a scan.
            END = ScannerOn,
            BEGIN = ScannerOff,
            BEGIN_SCANNING = ScanStarted,
            END_SCANNING = ScanStopped,
            // The sound manager's names.
            On = ScannerOn,
            Off = ScannerOff
        }
        public Signal signal;
    }
    public class InstPakPointScanSignal : InstPak
    {
        /// <summary>
        /// A separate type from InstPakScanSignal.Signal with its own numbering: ScanStarted here
        /// is 0, so a numeric cast into the other enum turns it into ScannerOn.
        /// </summary>
        public enum Signal
        {
            ScanStarted,
            ScanStopped,
            startPointScan = ScanStarted,
            stopPointScan = ScanStopped,
        }
        public Signal signal;
    }
    public class InstPakPointProbingSignal : InstPak
    {
        public enum Signal
        {
            ProbingStarted,
            ProbingStopped,
            startPointProbing = ProbingStarted,
            stopPointProbing = ProbingStopped,
            ProbeScanStarted = ProbingStarted,
        }
        public Signal signal;
    }
    public class InstPakScanBufferUpdate : InstPak
    {
        public readonly int CurrentCount;
        /// <summary>
        /// The count can only be given here, because the field is readonly and there is no
        /// parameterless constructor; new InstPakScanBufferUpdate(12) reports 12.
        /// </summary>
        public InstPakScanBufferUpdate(int count) => CurrentCount = count;
    }
    public class InstPakAddInProcessTermination : InstPak {public int ExitCode; public int ProcessId;}
    public class InstPakScanBufferAction : InstPak
    {
        public enum Operation
        {
            CommitToBuilding,
            Clear
        }
        public Operation operation;
    }
    public class InstPakSetNewFeatureAsMeasurementTarget : InstPak
    {
        public GeometryBehavior Behavior;
        public bool CreateCloudForMeasurementTarget;
    }
    public class InstPakSetNewCloudAsMeasurementTarget : InstPak
    {
    }
    public class InstPakClearMeasurementTarget : InstPak
    {
    }
    public class InstPakModelUpdate : InstPak { public List<NTransform> transforms; }
    public class InstPakMadeNewMeshDestination : InstPak { public Cubby newDestination; }
    public class InstPakMeasurementRejectedForReason : InstPak
    {
        public MeasurementRejectionReason RejectionReason;
        /// <summary>
        /// Untyped, so listeners must cast it to whatever the raiser stored.
        /// </summary>
        public object Payload;
    }
    /// <summary>
    /// Four distinct values, 0 to 3, and every further name aliases one of them; a packet whose
    /// RejectionReason is never set holds 0 and reads as RmsExceeded.
    /// </summary>
    public enum MeasurementRejectionReason
    {
        RmsExceeded,
        TargetInvalid,
        OutsideOfGuideTolerance,
        NewFeaturesProhibitedInSample,
        // The measurement controller's (raiser's) and the view model's (listener's) names.
        RmsOutsideRejectTolerance = RmsExceeded,
        RmsExceedsMaximumRms = RmsExceeded,
        CurrentFeatureIsInvalid = TargetInvalid,
        InvalidForMeasurementType = TargetInvalid,
        OutsideGuidanceEnvelope = OutsideOfGuideTolerance,
        NotWithinGuidance = OutsideOfGuideTolerance,
        SPCNotStarted = NewFeaturesProhibitedInSample,
        InvalidMeasurementTargetType = NewFeaturesProhibitedInSample
    }
    public class InstPakCommandForDoExecution : InstPak { public Object command; }
    public class InstPakMeasurementTargetChanged : InstPak { }

    public class InstPakPointCountChanged : InstPak
    {

    }
    public class InstPakPointWithRmsAdded : InstPak
    {
        public double rms;
    }
    /// <summary>
    /// One value, 0, under two names, so an InstPakEntitlementIssue left unset reports
    /// ScanningBlocked.
    /// </summary>
    public enum EntitlementIssues
    {
        ScanningBlocked,
        feature_scanClouds = ScanningBlocked
    }
    public class InstPakEntitlementIssue : InstPak
    {
        public EntitlementIssues issue;
    }
    public class InstPakOffsetTransformChanged : InstPak { public InstrumentAction contents; }
}
