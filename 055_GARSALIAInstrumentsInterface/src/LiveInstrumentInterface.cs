/*
 * Wraps one instrument plugin and turns its capabilities, commands and incoming packets into
 * cached properties, blocking calls and notifications on an interface queue. Connect registers a
 * connection handler, builds an InstrumentConnector whose outgoing change queue hands packet
 * batches to OnProcessData, starts the plugin connection and blocks until an Initialize status
 * runs InitiateSetup. InitiateSetup queries each optional plugin interface (probing, driving,
 * level, scanning, weather) and caches what it offers. OnProcessData routes each packet by type:
 * some are forwarded unchanged to the interface queue, others update cached state and enqueue a
 * marker packet so the consumer re-reads the property. DriveToPoint, TakeMeasurement and the scan
 * measurement methods create a WaitForInstrumentPacket before sending their command, and packet
 * handlers set it when completion arrives. SetInstInterfaceQueue must be called before packets
 * arrive, because the handlers enqueue without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;

namespace GARSALIA.Instruments.Interface
{
    /// <summary>
    /// One instance owns one plugin for its whole life; the connector, cached capabilities and
    /// profiles are rebuilt by Connect and InitiateSetup.
    /// </summary>
    public class LiveInstrumentInterface : IDisposable
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("LiveInstrumentInterface");

        /// <summary>
        /// Created once in the constructor; every command goes through it. Its Get*Interface
        /// methods can return null when the instrument lacks that capability, which is why most
        /// members use ?. and fall back to false.
        /// </summary>
        private readonly InstrumentPluginBase _plugin;
        /// <summary>
        /// Host handlers are built with this instance so the plugin's callbacks reach the private
        /// handlers here; they are kept in fields so ResetScanningInterface can register the same
        /// scanning handler again.
        /// </summary>
        private HostConnectionEventHandler _connectionEventHandler;
        private HostModelingEventHandlers _modelingEventHandler;
        private HostScannerEventHandler _scanningEventHandler;
        private IProbeEventHandler _probeEventHandler;
        private HostDriveEventHandlers _drivingEventHandlers;
        private ILevelEventHandler _levelEventHandler;
        private IWeatherEventHandler _weatherEventHandler;
        /// <summary>
        /// Consumer-facing queue; most entries are empty marker packets telling the consumer which
        /// cached property to read again.
        /// </summary>
        private NQueue<object> _interfaceQueue;
        /// <summary>
        /// The public property setters store MakeCopy results and push them to the plugin; setup
        /// code and instrument handlers assign these fields directly, so nothing is sent back to
        /// the instrument.
        /// </summary>
        private InstrumentAction _currentProfile;
        private InstrumentAction _scanFilterProfile;
        private InstrumentAction _targetSearchProfile;
        private InstrumentAction _driveToPointProfile;
        private InstrumentAction _measureLevelProfile;
        /// <summary>
        /// Set by InitiateSetup; Connect waits on it so capability properties are filled before
        /// Connect returns.
        /// </summary>
        private readonly AutoResetEvent _initiated = new AutoResetEvent(false);
        /// <summary>
        /// First holds whether the drive command was accepted; OnInstDriveCompleted then overwrites
        /// it with the result from the completion packet.
        /// </summary>
        private bool _lastDriveSuccessful;
        /// <summary>
        /// Shared by TakeMeasurement and both scan measurement methods; StatusMsgHandler sets it
        /// true when a MeasurementCompleted status arrives.
        /// </summary>
        private bool _lastMeasureSuccessful;

        // Note it was reported that while the drive was reported as completed
        // the instrument was still moving when commands were sent.  To be on 
        // safe side commands here will make note of drives and wait for reply
        // from the instrument that the drive as completed perhaps 
        private WaitForInstrumentPacket _driveInProgressWaiter;
        /// <summary>
        /// Only one measurement wait is tracked at a time; each measuring method replaces it and
        /// nulls it when done, so a late completion status finds null and signals nothing.
        /// </summary>
        private WaitForInstrumentPacket _takingMeasurementWaiter;

        /// <summary>
        /// 120000 ms is two minutes for a single drive to report completion.
        /// </summary>
        private const int MaxDriveTimeMs = 120000;
        /// <summary>
        /// Two-minute limit for TakeMeasurement to receive MeasurementCompleted or a rejection.
        /// </summary>
        private const int MaxMeasureTimeSinglePtMs = 120000;

        // Wait this long for graceful stop handled in method for cancellation token
        private const int GracefulStopMs = 5000;

        /// <summary>
        /// Passed to each new InstrumentConnector and used by Dispose to remove that connection.
        /// </summary>
        public GARSALIA.Backplane.Backplane BackPlane { get; set; }

        /// <summary>
        /// Null until Connect runs SetupInstrumentConnector; members that dereference it directly
        /// must not be called before Connect.
        /// </summary>
        public InstrumentConnector Connector { get; private set; }

        /// <summary>
        /// Only creates the plugin and the converter used for probe radius units; no connection or
        /// handler registration happens here.
        /// </summary>
        public LiveInstrumentInterface(GARSALIA.Backplane.Backplane bp, PluginAndInst pluginAndInst)
        {
            BackPlane = bp;
            _plugin = InstrumentPluginManager.CreatePlugin(pluginAndInst);
            _converter = new DisplayConverter(DisplayFormatter.DefaultInches, new FrameToy());
        }


        /// <summary>
        /// Registers the scanning handler created by EstablishEventHandlers again; called before
        /// that method, it passes a null handler.
        /// </summary>
        public void ResetScanningInterface()
        {
            _plugin.GetScanningInterface()?.RegisterScannerEventHandler(_scanningEventHandler);
        }

        /// <summary>
        /// Creates one host handler per optional capability, but registers it only when the plugin
        /// exposes that interface, so absent capabilities get a handler object that is never
        /// registered.
        /// </summary>
        public void EstablishEventHandlers()
        {
            _probeEventHandler = new HostProbeEventHandler(this);
            _plugin.GetProbingInterface()?.RegisterProbeEventHandler(_probeEventHandler);
            _modelingEventHandler = new HostModelingEventHandlers(this);
            _plugin.GetModelingInterface()?.RegisterModelEventHandler(_modelingEventHandler);
            _scanningEventHandler = new HostScannerEventHandler(this);
            _plugin.GetScanningInterface()?.RegisterScannerEventHandler(_scanningEventHandler);
            _drivingEventHandlers = new HostDriveEventHandlers(this);
            _plugin.GetDrivingInterface()?.RegisterDriveEventHandler(_drivingEventHandlers);
            _levelEventHandler = new HostLevelEventHandler(this);
            _plugin.GetLevelInterface()?.RegisterLevelEventHandler(_levelEventHandler);
            _weatherEventHandler = new HostWeatherEventHandler(this);
            _plugin.GetWeatherStationInterface()?.RegisterWeatherEventHandler(_weatherEventHandler);
        }

        public void SetInstInterfaceQueue(NQueue<object> queue)
        {
            _interfaceQueue = queue;
        }

        /// <summary>
        /// Requires a probing interface; there is no null check, so a plugin without probing throws
        /// NullReferenceException here and in EndMeasurementTriggerMode.
        /// </summary>
        public void BeginMeasurementTriggerMode()
        {
            _plugin.GetProbingInterface().BeginMeasurementTriggerMode();
        }

        public void EndMeasurementTriggerMode()
        {
            _plugin.GetProbingInterface().EndMeasurementTriggerMode();
        }

        public bool SwitchToScanning()
        {
            return _plugin.SwitchToScanning();
        }

        public bool SwitchToProbing()
        {
            return _plugin.SwitchToProbing();
        }

        /// <summary>
        /// Connector exists only after Connect; this call and OnProbeUpdateProcessingCompleted
        /// depend on it.
        /// </summary>
        public bool SendLastUpdateAsMeasurement()
        {
            return Connector.SendLastUpdateAsMeasurement();
        }

        public bool OnProbeUpdateProcessingCompleted()
        {
            return Connector.OnProbeUpdateProcessingCompleted();
        }

        /// <summary>
        /// The connection handler and connector are in place before the plugin connects, so packets
        /// that arrive during connection have somewhere to go. Units are copied into the connector
        /// and the cache first; SetInstrumentUnits also converts any probe radius already stored. A
        /// null result from the plugin returns at once without waiting; a non-null one saves custom
        /// settings, outside unit tests, then waits for setup.
        /// </summary>
        public ConnectionAttributes Connect(ConnectionAttributes inputConnectionAttributes, Instrument toy, out StatusChangedEventArgs conStatus)
        {
            conStatus = null;
            _connectionEventHandler = new HostConnectionEventHandler(this);
            _plugin.RegisterConnectionEventHandler(_connectionEventHandler);
            SetupInstrumentConnector(toy);
            Connector.Units = _plugin.UnitsProfile;
            SetInstrumentUnits(_plugin.UnitsProfile);
            var cs = _plugin.Connect(inputConnectionAttributes, out conStatus);
            if (cs != null)
            {
                if (!Globals.InUnitTest)
                {
                    cs.SaveCustomSettings();
                }

                // Waits with no timeout until an Initialize status reaches StatusMsgHandler and
                // InitiateSetup finishes; if that status never arrives, Connect does not return.
                _initiated.WaitOne();
            }

            return cs;
        }

        public void AcceptModelAndBuildKinematics(InstrumentModel model, string modelingDirectory, string modelId)
        {
            _plugin.GetModelingInterface()?.AcceptModelAndBuildKinematics(model, modelingDirectory, modelId);
        }

        public void EstablishInitialAddInTransforms(string modelingDirectory, string instId)
        {
            _plugin.GetModelingInterface()?.EstablishInitialAddInTransforms(modelingDirectory, instId);
        }

        /// <summary>
        /// False when the plugin has no probing interface.
        /// </summary>
        public bool AreProgrammableButtonsActive => _plugin.GetProbingInterface()?.ProgrammableButtonsAreActive() ?? false;

        public ProgrammableButtonSet ProgrammableButtonSet { get; private set; }

        public ProgrammableButtonSet RemoteProgrammableButtonSet { get; private set; }

        public ProgrammableButton LastButtonPress { get; private set; }

        /// <summary>
        /// act is assigned first because an out parameter must be set before the plugin call.
        /// </summary>
        public void ShowSettings(string setting, out InstrumentAction act)
        {
            act = null;
            _plugin.ShowSettings(setting, out act);
        }

        public void Reinitialize()
        {
            _plugin.Reinitialize();
        }

        /// <summary>
        /// CancelDriveToPoint and CancelWaitingForTarget both call AbortDriveTo; each returns false
        /// without a driving interface.
        /// </summary>
        public bool CancelDriveToPoint() => _plugin.GetDrivingInterface()?.AbortDriveTo() ?? false;

        public bool DoTargetSearch(InstrumentAction acq) => _plugin.GetDrivingInterface()?.DoTargetSearch(acq) ?? false;
        
        public bool CancelSearchForTarget() => _plugin.GetDrivingInterface()?.AbortTargetSearch() ?? false;

        public bool CancelWaitingForTarget() => _plugin.GetDrivingInterface()?.AbortDriveTo() ?? false;

        /// <summary>
        /// CanGoToHome is filled by InitiateSetup from HasHomeCommand, so before setup this does
        /// nothing.
        /// </summary>
        public void SendInstrumentToHomePosition()
        {
            if (CanGoToHome)
            {
                _plugin.Home();
            }
        }

        public bool SelectTarget(string targetName) => _plugin.GetProbingInterface()?.SelectTarget(targetName) ?? false;

        /// <summary>
        /// Used only to convert the probe radius from instrument units to its BuildingUnits.
        /// </summary>
        private readonly DisplayConverter _converter;
        /// <summary>
        /// Raw radius in instrument units as reported by the instrument; _convertedProbeRadius
        /// holds the same value in building units.
        /// </summary>
        private double _probeRadius;
        private double _convertedProbeRadius;

        public double ProbeRadius => _probeRadius;

        public double ConvertedProbeRadius  => _convertedProbeRadius;

        /// <summary>
        /// Set by tip change packets and by SetupProbing; OnTipChanged uses it to decide whether
        /// profile selection is allowed.
        /// </summary>
        public targetType TargetType { get; private set; }

        public string ProbeTipName { get; set; }

        public bool HasPowerLock { get; set; }

        public string PowerLockName { get; set; }

        public bool PowerLockEnabled { get; private set; }

        public bool HasLevelCompensation(string modelId) => _plugin.GetLevelInterface()?.HasLevelCompensation(modelId) ?? false;

        /// <summary>
        /// The &amp;&amp; only reaches the second GetLevelInterface call when HasLevelCompensation
        /// found a level interface and got true from it.
        /// </summary>
        public bool IsLevelCompOn(string modelId) => HasLevelCompensation(modelId) && _plugin.GetLevelInterface().IsLevelCompOn();

        public void SetLevelComp(bool on)
        {
            _plugin.GetLevelInterface()?.ToggleLevelCompensation(on);
        }

        /// <summary>
        /// On success the state is read back from the instrument rather than taken from val; on
        /// failure PowerLockEnabled keeps its old value.
        /// </summary>
        public bool TogglePowerLock(bool val)
        {
            bool success = _plugin.GetDrivingInterface()?.TogglePowerLock(val) ?? false;
            if (success)
            {
                PowerLockEnabled = _plugin.GetDrivingInterface()?.IsPowerLockEnabled() ?? false;
            }
            return success;
        }

        /// <summary>
        /// Marker only; the consumer reads PowerLockEnabled. Called from SetupDriving and from
        /// power lock toggle packets.
        /// </summary>
        public void OnPowerLockChanged()
        {
            _interfaceQueue.Enqueue(new InstInterfacePakPowerLockUpdate());
        }


        /// <summary>
        /// Assigned only in InitiateSetup, together with ShowVMBatteryIcon; nothing in this class
        /// updates them afterwards.
        /// </summary>
        public int BatteryStateOfCharge { get; private set; }

        public bool ShowVMBatteryIcon { get; private set; }

        public bool IsBatteryCharging { get; private set; }

        public bool HasVideoSupport { get; private set; }

        /// <summary>
        /// HasVideoSupport is true only when SetupDriving found a driving interface, so the direct
        /// call expects that interface to still be present.
        /// </summary>
        public void ShowVideoDrive()
        {
            if (HasVideoSupport)
            {
                _plugin.GetDrivingInterface().PopVideoDrive();
            }
        }
        public bool HasProbing { get; private set; }
        public bool HasScanning { get; private set; }
        public bool HasAddinSettings { get; private set; }

        public List<string> AddInSettings { get; private set; }

        public bool CanGoToHome { get;  private set; }

        /// <summary>
        /// Null until Connect sets it; while null, SetProbeRadius logs an error instead of
        /// converting.
        /// </summary>
        private UnitsProfile _instrumentUnits;

        public UnitsProfile InstUnits => _instrumentUnits;

        public NTransform ProbingCameraTransform { get; private set; }

        public SelectableTargets SelectableTgts { get; private set; }

        public bool CanAcceptMeasureStopMeasureCommands { get; private set; }

        /// <summary>
        /// Reading this getter has a side effect: when the level interface hands back an action
        /// that compares != to the cached one, it is stored in _measureLevelProfile directly,
        /// without MakeCopy and without pushing it to the plugin.
        /// </summary>
        public bool CanMeasureLevel
        {
            get
            {
                InstrumentAction tilt = null;
                var can = _plugin.GetLevelInterface()?.CanMeasureLevel(out tilt) ?? false;
                if (tilt != null && _measureLevelProfile != tilt)
                {
                    _measureLevelProfile = tilt;
                }

                return can;
            }
        }

        public bool SendsLevelChangedEvents { get; private set; }


        public string LevelName { get; private set; }

        public bool HasScannerSwitch { get; private set; }

        public bool CanAcceptBeginEndScanCommands { get; private set; }

        /// <summary>
        /// Looks the instrument's current target name up in SelectableTgts by name; null when there
        /// are no selectable targets or no name matches. Without a probing interface the name stays
        /// null.
        /// </summary>
        public SelectableTarget CurrentSelectedTarget
        {
            get
            {
                string name = null;
                _plugin.GetProbingInterface()?.GetCurrentTarget(out _, out name, out _, out _);
                return SelectableTgts?.targets.FirstOrDefault(t => t.name == name);
            }
        }

        /// <summary>
        /// Same name lookup as CurrentSelectedTarget, but for the plugin's last selected selectable
        /// target; the radius and attributes it returns are discarded.
        /// </summary>
        public SelectableTarget LastSelectableTarget
        {
            get
            {
                double radius;
                string name = null;
                TargetAttributes targetAttributes;
                _plugin.GetProbingInterface()?.GetLastSelectedSelectableTarget(out radius, out name, out targetAttributes);
                return SelectableTgts?.targets.FirstOrDefault(t => t.name == name);
            }
        }

        public bool HasWeatherStation { get; private set; }

        public bool SendsWeatherStationEvents { get; private set; }

        public WeatherStationData WeatherData { get; set; }

        public InstPakPopBubbleLevelUI LevelUI { get; set; }

        public InstPakLevelData LevelData { get; set; }

        public bool CanAcceptSetWeatherCommand { get; private set; }

        /// <summary>
        /// False when there is no weather interface.
        /// </summary>
        public bool SetWeatherData(WeatherStationData weatherStationData) => _plugin.GetWeatherStationInterface()?.SetWeather(weatherStationData) ?? false;

        
        /// <summary>
        /// True only after SetupDriving received a search profile from CanDoTargetSearch.
        /// </summary>
        public bool CanSearchForProbe => TargetSearchProfile != null;

        public bool CanSelectAcqProfile { get; private set; }

        /// <summary>
        /// The getter returns the cached instance itself; the setter stores the MakeCopy result and
        /// then pushes it through UpdateActionProfile, which picks the target interface from the
        /// action type.
        /// </summary>
        public InstrumentAction CurrentProfile 
        {
            get => _currentProfile;

            set
            {
                _currentProfile = value.MakeCopy();
                UpdateActionProfile(CurrentProfile);
            }
        }

        /// <summary>
        /// Same store-then-push pattern as CurrentProfile; the four setters that follow differ only
        /// in the field they fill.
        /// </summary>
        public InstrumentAction ScanFilterProfile
        {
            get => _scanFilterProfile;

            set
            {
                _scanFilterProfile = value.MakeCopy();
                UpdateActionProfile(ScanFilterProfile);
            }
        }

        public InstrumentAction TargetSearchProfile
        {
            get => _targetSearchProfile;

            set
            {
                _targetSearchProfile = value.MakeCopy();
                UpdateActionProfile(TargetSearchProfile);
            }
        }

        public InstrumentAction DriveToPointProfile
        {
            get => _driveToPointProfile;

            set
            {
                _driveToPointProfile = value.MakeCopy();
                UpdateActionProfile(DriveToPointProfile);
            }
        }

        public InstrumentAction MeasureLevelProfile
        {
            get => _measureLevelProfile;

            set
            {
                _measureLevelProfile = value.MakeCopy();
                UpdateActionProfile(MeasureLevelProfile);
            }
        }


        /// <summary>
        /// True only when SetupDriving received a drive-to-point profile.
        /// </summary>
        public bool CanDriveToPoint => DriveToPointProfile != null;

        /// <summary>
        /// Drives to a point in instrument coordinates and waits for the drive to complete; false
        /// when driving is unavailable, refused, unsuccessful or not done within MaxDriveTimeMs.
        /// </summary>
        public bool DriveToPoint(NVector3 driveToPoint)
        {
            var driver = _plugin.GetDrivingInterface();
            if (driver == null || DriveToPointProfile == null)
                return false;

            // The waiter exists before the drive starts so an early completion is not missed.
            _driveInProgressWaiter = new WaitForInstrumentPacket();
            // Stores whether the instrument accepted the command; if the completion packet has
            // already arrived, its result is replaced here by the acceptance value.
            _lastDriveSuccessful = driver.DriveToPoint(DriveToPointProfile, driveToPoint);
            // A refused command skips the wait; an accepted one waits up to MaxDriveTimeMs, and
            // WaitOne returns false on timeout.
            var completed = _lastDriveSuccessful && _driveInProgressWaiter.WaitOne(MaxDriveTimeMs);
            // After disposal the field is nulled so a late DriveCompleted packet finds no waiter
            // and its ?.Set does nothing.
            _driveInProgressWaiter.Dispose();
            _driveInProgressWaiter = null;
            // Re-reads _lastDriveSuccessful because OnInstDriveCompleted has replaced it. Example:
            // command accepted, then a completion packet with DriveSuccessful false sets the flag
            // false and signals; completed is true, but the method returns false.
            return completed && _lastDriveSuccessful;
        }

        /// <summary>
        /// Filled by SetupProbing from the instrument and replaced by SyncInstrumentActions; button
        /// cycling and name lookups search this list.
        /// </summary>
        private ActionProfiles _currentProbingProfiles;

        public ActionProfiles CurrentProbingProfiles
        {
            get => _currentProbingProfiles;

            private set => _currentProbingProfiles = value;
        }

        public NTransform ScanningCameraTransform { get; private set; }

        public void StartContinuousProbing() => _plugin.StartContinuousProbing();
        public void StopContinuousProbing() => _plugin.StopContinuousProbing();

        public bool BeginScan() => _plugin.GetScanningInterface()?.BeginScan() ?? false;
        public bool EndScan() => _plugin.GetScanningInterface()?.EndScan() ?? false;

        /// <summary>
        /// CurrentProfile must be set; its name chooses the profile used on the instrument. The
        /// same holds for StopMeasurement.
        /// </summary>
        public bool BeginMeasurement() => _plugin.GetProbingInterface()?.Measure(CurrentProfile.name) ?? false;
        public bool StopMeasurement()
        {
            logger.Trace("Calling StopMeasure");
            return _plugin.GetProbingInterface()?.StopMeasure(CurrentProfile.name) ?? false;
        }

        /// <summary>
        /// Reads the current target's attributes with no null checks, so a probing interface and
        /// non-null attributes are required. For a non-scanner target it begins a measurement, or
        /// stops one and returns the negation of StopMeasurement's result. For a scanner it acts
        /// only when begin and end scan commands are accepted, choosing by the scanning flag from
        /// scan signals and negating EndScan's result. In every other case it returns false.
        /// </summary>
        public bool ToggleMeasurement(bool bPerformingMeasurement)
        {
            _plugin.GetProbingInterface().GetCurrentTarget(out _, out _, out _, out TargetAttributes t);
            bool success = false;
            if (t.IsScanner() == false)
            {
                if (bPerformingMeasurement == true)
                    success = !StopMeasurement();
                else
                    success = BeginMeasurement();
            }
            else if (CanAcceptBeginEndScanCommands)
            {
                if (scanning == false)
                    success = BeginScan();
                else
                    success = !EndScan();
            }
            return success;
        }
        /// <summary>
        /// Only an explicit false fails. Without a driving interface the comparison is null ==
        /// false, which is false, so the method returns true.
        /// </summary>
        public bool PrepareInstrumentForDrivenMeasurement()
        {
            if (_plugin.GetDrivingInterface()?.PrepareForDrivenMeasurement() == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The waiter is created before Measure is sent, so a fast MeasurementCompleted is not
        /// missed. Measure runs on a thread-pool task while this thread waits. Success comes only
        /// from the MeasurementCompleted status setting the flag true; the task sets it false and
        /// signals when Measure is refused or throws.
        /// </summary>
        public bool TakeMeasurement()
        {
            _takingMeasurementWaiter = new WaitForInstrumentPacket();
            Task.Run( () =>
            {
                bool accepted;
                try
                {
                    accepted = _plugin.GetProbingInterface()?.Measure(CurrentProfile.name) ?? false;
                }
                catch (Exception ex)
                {
                    logger.Error("Measure failed: " + ex.Message);
                    accepted = false;
                }

                // A rejected or impossible measure ends the wait at once with a false result.
                if (!accepted)
                {
                    _lastMeasureSuccessful = false;
                    _takingMeasurementWaiter?.Set();
                }
            });
            // noTimeout is true when WaitOne returned false, that is, when 120000 ms passed
            // without a signal; that case forces the result false.
            var noTimeout = _takingMeasurementWaiter.WaitOne(MaxMeasureTimeSinglePtMs) == false;
            // Nulling after disposal makes a later completion status or a late ?.Set from the task
            // do nothing.
            _takingMeasurementWaiter.Dispose();
            _takingMeasurementWaiter = null;
            if (noTimeout)
            {
                _lastMeasureSuccessful = false;
            }

            logger.Trace("~~~~~~~~ LiveInstrumentInterface returning " + _lastMeasureSuccessful + " from TakeMeasurement");
            return _lastMeasureSuccessful;
        }

        public void RequestModelUpdate()
        {
            _plugin.RequestModelUpdate();
        }

        public void RequestPositionUpdate()
        {
            _plugin.RequestPositionUpdate();
        }

        /// <summary>
        /// Only Initialize and MeasurementCompleted cause action here; every other status passes
        /// through the switch unchanged. Each status, whatever its type, is then forwarded as a
        /// probe status update. Because Initialize runs setup first, the consumer sees filled
        /// capabilities when it gets that status.
        /// </summary>
        private void StatusMsgHandler(StatusChangedEventArgs args)
        {
            switch (args.hudStat)
            {
                case hudStatusType.Initialize:
                    InitiateSetup();
                    break;
                case hudStatusType.MeasurementCompleted:
                    _lastMeasureSuccessful = true;
                    _takingMeasurementWaiter?.Set();
                    break;
                case hudStatusType.DriveCompleted:
                    break;
                case hudStatusType.DegradedOperation:
                    break;
                case hudStatusType.DataProcessingError:
                    break;
                case hudStatusType.BatteryCritical:
                    break;
                case hudStatusType.BatteryLow:
                    break;
                case hudStatusType.ExternalPowerAdapterInUse:
                    break;
                case hudStatusType.CameraNotAvailable:
                    break;
                case hudStatusType.TimeBaseUnavailable:
                    break;
                case hudStatusType.HawkEyeShutDown:
                    break;
                case hudStatusType.UpdateNotAvaliable:
                    break;
                case hudStatusType.AtmosphereChanged:
                    break;
                case hudStatusType.EntitlementChanged:
                    break;
                case hudStatusType.InstrumentShutDown:
                    break;
            }
            var pak = new InstInterfacePakProbeStatusUpdate { args = args };  // for now this is the best
            _interfaceQueue.Enqueue(pak);
        }

        /// <summary>
        /// Updates name, type and radius before OnTipChanged, so the notification it sends sees the
        /// new values.
        /// </summary>
        private void OnTipChangeFromInstrument(InstPakProbeTipChange pak)
        {
            ProbeTipName = pak.name;
            TargetType = pak.tgtType;
            SetProbeRadius(pak.radius);
            OnTipChanged();
        }

        /// <summary>
        /// The raw value is always kept. The converted value changes only when units are known;
        /// otherwise the old converted value stays and an error is logged. SetInstrumentUnits calls
        /// this again, so a radius received before the units is converted once they arrive.
        /// </summary>
        private void SetProbeRadius(double value)
        {
            _probeRadius = value;
            
            if (InstUnits != null)
            {
                _convertedProbeRadius = UnitOfLength.Convert(value, InstUnits, _converter.BuildingUnits);
            }
            else
            {
                logger.Error("InstUnits not setup yet!");
            }
        }


        private void SetInstrumentUnits(UnitsProfile newValue)
        {
            _instrumentUnits = newValue;
            SetProbeRadius(_probeRadius);
        }

        /// <summary>
        /// Scanner targets turn off acquisition profile selection; other targets turn it on.
        /// </summary>
        private void OnTipChanged()
        {
            CanSelectAcqProfile = TargetType.IsScanner() == false;
            _interfaceQueue.Enqueue(new InstInterfacePakProbeTipChange());
        }

        /// <summary>
        /// Requires CurrentProbingProfiles to be non-null. An unknown name keeps the current
        /// profile, but the change is still announced. The field is assigned directly, so nothing
        /// is sent back to the instrument.
        /// </summary>
        private void OnMeasureProfileChangeFromInstrument(InstPakMeasureProfileChange pak)
        {
            InstrumentAction impliedAc = CurrentProbingProfiles.GetActionByName(pak.name);
            if (impliedAc != null)
            {
                _currentProfile = impliedAc;
            }
            _interfaceQueue.Enqueue(new InstInterfacePakCurrentProfileChange());
        }

        /// <summary>
        /// A tool-change button cycles to the next cached profile when selection is allowed and
        /// more than one profile exists. Example: three profiles with the current one at index 2; i
        /// becomes 3 and wraps to 0. If the current profile is not in the list, IndexOf gives -1
        /// and the first profile is chosen. Every press, of any function, is then stored through
        /// MakeCopy and announced.
        /// </summary>
        private async void OnInstrumentButtonPress(ProgrammableButton button)
        {
            if (button == null) return;
            if (button.Function == ActionFunction.ToolChangeMeasureProfile)
            {
                if (CanSelectAcqProfile)
                {
                    if (CurrentProbingProfiles?.acs.Count > 1)
                    {
                        // cycle to next acquisition profile according to insrumentProfile
                        int i = CurrentProbingProfiles.acs.IndexOf(CurrentProfile);
                        i++;
                        if (i >= CurrentProbingProfiles?.acs.Count)
                            i = 0;
                        _currentProfile = CurrentProbingProfiles?.acs[i];
                        SetCurrentActionProfile(CurrentProfile);
                        // notify the HUD of the acquisition profile change
                        _interfaceQueue.Enqueue(new InstInterfacePakCurrentProfileChange());
                    }
                }
            }

            LastButtonPress = button.MakeCopy();
            _interfaceQueue.Enqueue(new InstInterfacePakProbeButton());
        }

        /// <summary>
        /// A Started signal after a previous ScanStarted queues a buffer Clear on the connector's
        /// incoming queue. Ended always queues a Clear and resets the scanning flag. Idle runs
        /// SetupScanning again to refresh the scanning capabilities. LastScanSignal is updated
        /// last, so the next Started is compared against this signal.
        /// </summary>
        private void OnInstPakScanSignal(InstPakScanSignal pak)
        {
            logger.Info($"Scan signal = {pak.signal}");
            switch (pak.signal)
            {
                case InstPakScanSignal.Signal.Started:
                    if (LastScanSignal == InstPakScanSignal.Signal.ScanStarted)
                    {
                        Connector.AddToIncomingQueue(new InstPakScanBufferAction { operation = InstPakScanBufferAction.Operation.Clear });
                    }
                    scanning = true;
                    break;
                case InstPakScanSignal.Signal.Ended:
                    Connector.AddToIncomingQueue(new InstPakScanBufferAction { operation = InstPakScanBufferAction.Operation.Clear });
                    break;
                case InstPakScanSignal.Signal.Idle:
                    SetupScanning();
                    break;
            }
            if (pak.signal == InstPakScanSignal.Signal.Ended)
                scanning = false;
            LastScanSignal = pak.signal;

            _interfaceQueue.Enqueue(new InstInterfacePakScanSignal());
        }

        private void OnInstPakPointScan(InstPakPointScanSignal pak)
        {
            if (pak == null) return;
            LastPointScanSignal = pak.signal;
            _interfaceQueue.Enqueue(new InstInterfacePakPointScanSignal());
        }

        /// <summary>
        /// Optional callback for instrument dialogs; with no subscriber the dialog contents are
        /// only traced and logged.
        /// </summary>
        public Action<InstPakPopUIwithOkButton> PopDialogForAction { get; set; }
        private void OnPopUIwithOkButton(InstPakPopUIwithOkButton uiPak)
        {
            uiPak.contents.TraceOut();
            PopDialogForAction?.Invoke(uiPak);
            logger.Info(uiPak.labelForOKButton);
        }

        private void OnInstPakNextFeature()
        {
            _interfaceQueue.Enqueue(new InstPakNextFeature());
        }

        private void OnMadeNewMeshDestination(InstPakMadeNewMeshDestination pak)
        {
            _interfaceQueue.Enqueue(pak);
        }

        /// <summary>
        /// The null-conditional chain gives LastScanInfo null when the packet or its data is
        /// missing; the marker is enqueued in either case.
        /// </summary>
        private void OnInstMeltaRioComing(InstPakScanMeasurement pak)
        {
            LastScanInfo = pak?.data?.scanInfo;
            _interfaceQueue.Enqueue(new InstInterfacePakScanMeasurement());
        }

        /// <summary>
        /// Caches the reported weather before the marker so the consumer reads the new WeatherData.
        /// </summary>
        private void OnInstrumentWeather(InstPakWeatherReport pakWeather)
        {
            WeatherData = pakWeather.weather;
            _interfaceQueue.Enqueue(new InstInterfacePakWeatherUpdate());
        }

        private void OnInstrumentBubbleLevelUI(InstPakPopBubbleLevelUI pakLevelUi)
        {
            LevelUI = pakLevelUi;
            _interfaceQueue.Enqueue(pakLevelUi);
        }

        private void OnInstrumentLevelData(InstPakLevelData pakLevelData)
        {
            LevelData = pakLevelData;
            _interfaceQueue.Enqueue(pakLevelData);
        }

        /// <summary>
        /// Runs for the completion packet that DriveToPoint waits for: it replaces the acceptance
        /// flag with the packet's result, then releases the waiter if a drive is in progress.
        /// </summary>
        private void OnInstDriveCompleted(InstPakDriveCompleted pak)
        {
            _lastDriveSuccessful = pak.DriveSuccessful;
            logger.Trace($"OnInstDriveCompleted value:{pak.DriveSuccessful}");
            _driveInProgressWaiter?.Set();
        }

        /// <summary>
        /// The consumer reads LastModelTransforms after the marker; the packet itself is not
        /// forwarded.
        /// </summary>
        private void OnInstPakModelUpdate(InstPakModelUpdate pak)
        {
            LastModelTransforms = pak.transforms;
            _interfaceQueue.Enqueue(new InstInterfacePakModelUpdate());
        }

        private void OnInstPakScanBufferUpdate(InstPakScanBufferUpdate pak)
        {

            _interfaceQueue.Enqueue(pak);
        }

        private void OnInstPakScanBufferAction(InstPakScanBufferAction pak)
        {
            _interfaceQueue.Enqueue(pak);
        }

        /// <summary>
        /// Receives batches from the connector's outgoing change queue and handles the packets in
        /// order. Each packet takes the first type test that matches and then continues to the next
        /// packet. Types that match no test are dropped without notice. Process termination packets
        /// are only logged when ExitCode is 0 and are forwarded otherwise.
        /// </summary>
        private void OnProcessData(List<InstPak> packets)
        {
            foreach (var pak in packets)
            {
                if (pak is InstPakStatusChanged pakStatusChanged)
                {
                    StatusMsgHandler(pakStatusChanged.args);
                    continue;
                }

                // These packet types are forwarded unchanged; their data is handled by the
                // consumer, not cached here.
                if (pak is InstPakPowerSourceUpdate || pak is InstPakConnectionAttributesUpdate || pak is InstPakProbeMeasurement 
                    || pak is InstPakSearchCompleted || pak is InstPakProbeUpdate || pak is InstPakScanUpdate || pak is InstPakMeasurementRejectedForReason
                    || pak is InstPakCommandForDoExecution || pak is InstPakMeasurementTargetChanged
                    || pak is InstPakPointCountChanged || pak is InstPakPointWithRmsAdded || pak is InstPakEntitlementIssue)
                {
                    _interfaceQueue.Enqueue(pak);
                    continue;
                }

                if (pak is InstPakProbeTipChange tipChange)
                {
                    OnTipChangeFromInstrument(tipChange);
                    continue;
                }

                if (pak is InstPakMeasureProfileChange profileChange)
                {
                    OnMeasureProfileChangeFromInstrument(profileChange);
                    continue;
                }
                if (pak is InstPakProbeButton buttonPress)
                {
                    OnInstrumentButtonPress(buttonPress.button);
                    continue;
                }
                if (pak is InstPakWeatherReport wr)
                {
                    OnInstrumentWeather(wr);
                    continue;
                }
                if (pak is InstPakPopBubbleLevelUI levelui)
                {
                    OnInstrumentBubbleLevelUI(levelui);
                    continue;
                }
                if (pak is InstPakLevelData leveldata)
                {
                    OnInstrumentLevelData(leveldata);
                    continue;
                }
                if (pak is InstPakScanSignal scanSignal)
                {
                    OnInstPakScanSignal(scanSignal);
                    continue;
                }
                if (pak is InstPakPointScanSignal pointScanSignal)
                {
                    OnInstPakPointScan(pointScanSignal);
                    continue;
                }

                if (pak is InstPakPopUIwithOkButton pakPop)
                {
                    OnPopUIwithOkButton(pakPop);
                    continue;
                }

                if (pak is InstPakNextFeature )
                {
                    OnInstPakNextFeature();
                    continue;
                }

                if (pak is InstPakMadeNewMeshDestination pakMesh)
                {
                    OnMadeNewMeshDestination(pakMesh);
                    continue;
                }

                if (pak is InstPakScanMeasurement pakScanMeasurement)
                {
                    OnInstMeltaRioComing(pakScanMeasurement);
                    continue;
                }
                // The instrument's report of the new lock state replaces the cached value before
                // the marker is sent.
                if (pak is InstPakPowerLockToggled pakPowerLock)
                {
                    PowerLockEnabled = pakPowerLock.PowerLockEnabled;
                    OnPowerLockChanged();
                    continue;
                }
                if (pak is InstPakDriveCompleted pakDriveCompleted)
                {
                    OnInstDriveCompleted(pakDriveCompleted);
                    continue;
                }
                if (pak is InstPakModelUpdate pakModelUpdate)
                {
                    OnInstPakModelUpdate(pakModelUpdate);
                    continue;
                }
                if (pak is InstPakScanBufferUpdate pakScanBufferUpdate)
                {
                    OnInstPakScanBufferUpdate(pakScanBufferUpdate);
                    continue;
                }
                if (pak is InstPakScanBufferAction pakScanBufferAction)
                {
                    OnInstPakScanBufferAction(pakScanBufferAction);
                    continue;
                }

                if (pak is InstPakAddInProcessTermination iP)
                {
                    logger.Info($"InstPakAddInProcessTermination ExitCode = {iP.ExitCode}, ProcessId = {iP.ProcessId}");
                    if (iP.ExitCode != 0)
                    {
                        _interfaceQueue.Enqueue(iP);
                    }
                }
            }
        }

        /// <summary>
        /// Called once per Connect, so each connection gets a new connector; the type set and
        /// OnProcessData are handed to its outgoing queue as its handler configuration.
        /// </summary>
        private void SetupInstrumentConnector(Instrument inst)
        {
            Connector = new InstrumentConnector(BackPlane);

            var consolidate = new HashSet<Type>
            {
                typeof(InstPakScanBufferUpdate),
                typeof(InstPakProbeUpdate),
                typeof(InstPakScanUpdate),
                typeof(InstPakModelUpdate)
            };
            Connector.InstrumentChangeQueueOut = new NQueueAdvanced<InstPak>(OnProcessData,"Inst Change OUT",consolidate);
            Connector.BuildingInstrument = inst;
        }

        
        /// <summary>
        /// Fills every cached capability in turn, and _initiated.Set comes last so Connect returns
        /// only after all of them are ready. It runs again whenever another Initialize status
        /// arrives.
        /// </summary>
        private void InitiateSetup()
        {
            logger.Info("InitiateSetup Called");
            _plugin.GetRemoteGuiInterface()?.ActivateMainGui();
            SetupAddInSettings();
            CanGoToHome = _plugin.HasHomeCommand();
            BatteryStateOfCharge = 101;
            ShowVMBatteryIcon = false;
            SetupProbing();
            SetupDriving();
            SetupLevel();
            SetupScanning();
            SetupWeather();
            _initiated.Set();
        }

        /// <summary>
        /// The settings notification depends on the list being non-null, not on the boolean
        /// HasSettingsToShow returns.
        /// </summary>
        private void SetupAddInSettings()
        {
            List<string> settings = null;
            HasAddinSettings = _plugin.HasSettingsToShow(out settings);
            AddInSettings = settings;
            if (settings != null)
            {
                _interfaceQueue.Enqueue(new InstInterfacePakAddInSettingsChange());
            }
        }

        public List<string> GetSystemInfo()
        {
            _plugin.GetSystemInfo(out var sysInfo);
            return sysInfo;
        }

        /// <summary>
        /// Does nothing until SetupProbing has cached a set. After pushing the new set, it reads
        /// the set back from the instrument and caches that, not the argument.
        /// </summary>
        public void SetProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
        {
            if (ProgrammableButtonSet == null)
            {
                return;
            }

            _plugin.GetProbingInterface().SetProgrammableButtonSet(programmableButtonSet);
            var buttonSet = _plugin.GetProbingInterface().GetProgrammableButtonSet();
            ProgrammableButtonSet = buttonSet;
        }

        /// <summary>
        /// Same flow as SetProgrammableButtonSet, for the remote button set.
        /// </summary>
        public void SetRemoteProgrammableButtonSet(ProgrammableButtonSet remoteProgrammableButtonSet)
        {
            if (RemoteProgrammableButtonSet == null)
            {
                return;
            }

            _plugin.GetProbingInterface().SetRemoteProgrammableButtonSet(remoteProgrammableButtonSet);
            var buttonSet = _plugin.GetProbingInterface().GetProgrammableRemoteButtonSet();
            RemoteProgrammableButtonSet = buttonSet;
        }

        /// <summary>
        /// Without a probing interface every probing cache is cleared. Otherwise profiles, buttons,
        /// camera, targets and the current tip are read. A profile that is already cached is
        /// applied again when profiles exist; if not, the instrument's current profile is chosen by
        /// name, falling back to the first one. Example: profiles A and B, instrument reports B,
        /// nothing cached, so B is applied and selection is enabled. A scanner tip turns selection
        /// off at the end, overriding these branches.
        /// </summary>
        private void SetupProbing()
        {
            var probingInterface = _plugin.GetProbingInterface();
            HasProbing = probingInterface != null;
            if (!HasProbing)
            {
                CurrentProbingProfiles = null;
                ProgrammableButtonSet = null;
                RemoteProgrammableButtonSet = null;
                ProbingCameraTransform = null;
                SelectableTgts = null;
                CanAcceptMeasureStopMeasureCommands = false;
                CanSelectAcqProfile = false;
                return;
            }

            CurrentProbingProfiles = probingInterface.GetAcquisitionProfiles();
            ProgrammableButtonSet = probingInterface.GetProgrammableButtonSet();
            RemoteProgrammableButtonSet = probingInterface.GetProgrammableRemoteButtonSet();
            ProbingCameraTransform = probingInterface.GetGraphicViewCameraTransform();
            SelectableTgts = probingInterface.GetSelectableTargets();
            CanAcceptMeasureStopMeasureCommands = probingInterface.CanAcceptMeasureStopMeasureCommands();

            double radius = 0.0;
            string probeTipName = null;
            bool isTargetShared;
            TargetAttributes newTgtType = null;
            var foundScanner = false;
            if (probingInterface.GetCurrentTarget(out radius, out probeTipName, out isTargetShared, out newTgtType))
            {
                ProbeTipName = probeTipName;
                SetProbeRadius(radius);
                // GetCurrentTarget returned true, so its attributes are expected to be non-null
                // here.
                TargetType = newTgtType.targType;
                OnTipChanged();
                if (newTgtType.IsScanner() == true)
                    foundScanner = true;
            }

            if (CurrentProbingProfiles?.acs.Count > 0 && CurrentProfile != null)
            {
                SetCurrentActionProfile(CurrentProfile);
            }
            else
            {
                string curPro = probingInterface.GetCurrentAcquisitionProfile();
                if (CurrentProbingProfiles?.acs.Count > 0)
                {
                    CanSelectAcqProfile = true;
                    if (CurrentProbingProfiles != null && CurrentProbingProfiles.acs.Any(acq => acq.name == curPro))
                    {
                        SetCurrentActionProfile(CurrentProbingProfiles.acs.First(acq => acq.name == curPro));
                    }
                    else
                    {
                        SetCurrentActionProfile(CurrentProbingProfiles.acs[0]);
                    }
                }
                else
                {
                    CanSelectAcqProfile = false;
                }
            }
            if (foundScanner == true)
                CanSelectAcqProfile = false;
        }

        /// <summary>
        /// Without a driving interface the caches are cleared and no power lock notification is
        /// sent. Otherwise the current power lock state is announced, and the search and drive
        /// profiles come from out parameters. CanSearchForProbe and CanDriveToPoint depend only on
        /// whether those profiles are non-null, and they are stored directly without being pushed
        /// to the plugin.
        /// </summary>
        private void SetupDriving()
        {
            var driveInterface = _plugin.GetDrivingInterface();
            if (driveInterface == null)
            {
                HasPowerLock = false;
                PowerLockEnabled = false;
                HasVideoSupport = false;
                PowerLockName = "";
                _targetSearchProfile = null;
                _driveToPointProfile = null;
                return;
            }

            var name = "";
            HasPowerLock = driveInterface.HasPowerLock(out name);
            PowerLockName = name;
            PowerLockEnabled = driveInterface.IsPowerLockEnabled();
            HasVideoSupport = driveInterface.HasVideoDrive();
            OnPowerLockChanged();

            InstrumentAction searchProfile;
            driveInterface.CanDoTargetSearch(out searchProfile);
            _targetSearchProfile = searchProfile;

            InstrumentAction dtpProfile;
            driveInterface.CanDriveToPoint(out dtpProfile);
            _driveToPointProfile = dtpProfile;
        }

        /// <summary>
        /// Caches the level capabilities; the measure profile comes from CanMeasureLevel's out
        /// parameter and is stored directly.
        /// </summary>
        private void SetupLevel()
        {
            var level = _plugin.GetLevelInterface();
            if (level == null)
            {
                SendsLevelChangedEvents = false;
                LevelName = "";
                _measureLevelProfile = null;
                return;
            }

            SendsLevelChangedEvents = level.SendsLevelChangedEvents();
            LevelName = level.GetLevelName();
            InstrumentAction action;
            level.CanMeasureLevel(out action);
            _measureLevelProfile = action;
        }

        /// <summary>
        /// Runs during setup and again on each Idle scan signal. When the plugin has no camera
        /// transform, a default NTransform is used so ScanningCameraTransform is not null while
        /// scanning exists.
        /// </summary>
        private void SetupScanning()
        {
            var scanningInterface = _plugin.GetScanningInterface();
            HasScanning = scanningInterface != null;
            // assuming that null means false
            if (scanningInterface == null)
            {
                ScanningCameraTransform = null;
                HasScannerSwitch = false;
                _scanFilterProfile = null;
                return;
            }

            ScanningCameraTransform = scanningInterface.HasGraphicViewCameraTransform()
                ? scanningInterface.GetGraphicViewCameraTransform()
                : new NTransform();
            HasScannerSwitch = scanningInterface.InstrumentHasScannerSwitch();
            CanAcceptBeginEndScanCommands = scanningInterface.CanAcceptBeginEndScanCommands();
            _scanFilterProfile = scanningInterface.GetGARSALIAFilterParameters();
        }

        public void ReadAndUpdateWeather()
        {
            _plugin.GetWeatherStationInterface()?.ReadAndUpdateWeather();
        }

        /// <summary>
        /// Stations that push weather events update WeatherData through weather packets; for
        /// stations that do not, the weather is read once here.
        /// </summary>
        private void SetupWeather()
        {
            var weatherStation = _plugin.GetWeatherStationInterface();
            if (weatherStation == null)
            {
                HasWeatherStation = false;
                SendsWeatherStationEvents = false;
                WeatherData = null;
                return;
            }

            HasWeatherStation = true;
            SendsWeatherStationEvents = weatherStation.SendsWeatherChangedEvents();
            CanAcceptSetWeatherCommand = weatherStation.CanAcceptSetWeatherCommand();
            if (SendsWeatherStationEvents)
            {
                return;
            }
            ReadAndUpdateWeather();
        }

        public bool InstrumentActionButtonPress(InstrumentAction actionIn, out InstrumentAction actionOut)
        {
            actionOut = null;
            return _plugin.GetProbingInterface()?.InstrumentActionButtonPress(actionIn, out actionOut) ?? false;
        }

        /// <summary>
        /// Scan-type profiles apply the cached ScanFilterProfile, not curPro, to the scanning
        /// interface; other types select curPro by name on the probing interface. In both cases
        /// curPro becomes the cached current profile and the change is announced.
        /// </summary>
        public void SetCurrentActionProfile(InstrumentAction curPro)
        {
            if (curPro.actionType == AcType.Scan)
            {
                _plugin.GetScanningInterface()?.SetGARSALIAFilterParameters(ScanFilterProfile);
            }
            else
            {
                _plugin.GetProbingInterface()?.SetCurrentAcquisitionProfile(curPro.name);
            }

            _currentProfile = curPro;
            // notify the HUD of the acquisition profile change
            _interfaceQueue.Enqueue(new InstInterfacePakCurrentProfileChange());
        }

        /// <summary>
        /// Throws OperationCanceledException before any command if the token is already cancelled.
        /// The waiter exists before the command is sent. A refused command returns false without
        /// waiting. Otherwise scanAction is shown locally as the current profile while waiting. The
        /// finally block puts the original profile back, including when WaitOrCancel throws, and
        /// always disposes the waiter.
        /// </summary>
        public bool MeasureScanPerimetersAndWaitForResults(InstrumentAction scanAction, CancellationToken cancelToken = default)
        {
            cancelToken.ThrowIfCancellationRequested();

            _takingMeasurementWaiter = new WaitForInstrumentPacket();
            var originalCurrent = _currentProfile;
            bool profileChangedLocally = false;

            try
            {
                _lastMeasureSuccessful = _plugin.MeasureScanPerimeters(scanAction);
                if (_lastMeasureSuccessful == false)
                {
                    return false;
                }

                // Marks the profile as changed so the finally block knows to restore it; a refused
                // command never reaches this point, so nothing is restored.
                SetCurrentProfileLocally(scanAction);
                profileChangedLocally = true;

                WaitOrCancel(cancelToken);
                return _lastMeasureSuccessful;                
            }
            finally
            {
                if (profileChangedLocally)
                {
                    // restore acquisition profile - without echo as instrument
                    // hasn't returned to this profile
                    SetCurrentProfileLocally(originalCurrent);                    
                }

                _takingMeasurementWaiter.Dispose();
                _takingMeasurementWaiter = null;
            }            
        }

        /// <summary>
        /// Changes only the cached profile and notifies the consumer; no command goes to the
        /// instrument.
        /// </summary>
        private void SetCurrentProfileLocally(InstrumentAction profile)
        {
            _currentProfile = profile;
            // notify the HUD of the acquisition profile change
            _interfaceQueue.Enqueue(new InstInterfacePakCurrentProfileChange());
        }

        /// <summary>
        /// Null when the plugin does not implement the surface scan capability.
        /// </summary>
        public ISurfaceScanCapability SurfaceScan => _plugin as ISurfaceScanCapability;

        /// <summary>
        /// Returns false without checking the token when the capability is missing. Otherwise it
        /// follows the same wait-and-cancel pattern as the perimeter measurement, without swapping
        /// profiles.
        /// </summary>
        public bool MeasureSurfaceScanProfileAndWait(string lmfProfileName, CancellationToken cancelToken = default)
        {
            var scanIf = SurfaceScan;
            if (scanIf == null)
            {
                return false;
            }

            cancelToken.ThrowIfCancellationRequested();
            _takingMeasurementWaiter = new WaitForInstrumentPacket();
            try
            {
                _lastMeasureSuccessful = scanIf.MeasureScanProfile(lmfProfileName);
                if (_lastMeasureSuccessful == false)
                {
                    return false;
                }
                WaitOrCancel(cancelToken);
                return _lastMeasureSuccessful;
            }
            finally
            {
                _takingMeasurementWaiter.Dispose();
                _takingMeasurementWaiter = null;
            }
        }

        /// <summary>
        /// On cancellation it sends a stop, gives the instrument up to GracefulStopMs to signal
        /// completion, then throws OperationCanceledException whether or not completion arrived.
        /// Example: cancelled during the wait, and completion arrives 2 s after the stop; the
        /// second wait returns at 2 s and the throw still follows.
        /// </summary>
        private void WaitOrCancel(CancellationToken cancelToken)
        {
            if (_takingMeasurementWaiter.WaitOne(cancelToken) == false)
            {
                // ignore any errors stopping, we want to wait for profile change
                StopMeasurement();

                _takingMeasurementWaiter.WaitOne(GracefulStopMs);

                // OK to immediately throw after we wait for gracefulStop since instrument will require profile change again to resume
                // Callers needs to call isCancelled and choose how to propagate so throwing 
                cancelToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Only PopUIwithOkButton actions are accepted; any other type throws before reaching the
        /// plugin.
        /// </summary>
        public void UpdateApplyUiWithOkButton(InstrumentAction action, bool closedWithOK)
        {
            if (action.actionType != AcType.PopUIwithOkButton) throw new InvalidOperationException();
            _plugin.ApplyUIwithOkButton(action, closedWithOK);
        }

       public bool WriteToInstrumentUI(IUiDisplayUpdate instUIUpdate)
        {
            // Returns false if _plugin is null.
            return _plugin?.WriteToInstrumentUI(instUIUpdate) ?? false;
        }

        /// <summary>
        /// Routes by action type to the matching interface. When that interface is missing, checks
        /// continue and end at probing. Example: a Drive profile with no driving interface, but
        /// with a probing interface, is sent to SetAcquisitionProfiles as a one-item list.
        /// PopUIwithOkButton is applied as if OK were pressed.
        /// </summary>
        public void UpdateActionProfile(InstrumentAction ac)
        {
            if (ac.actionType == AcType.Drive && _plugin.GetDrivingInterface() != null)
            {
                _plugin.GetDrivingInterface().SetDriveParameters(ac);
                return;
            }

            if (ac.actionType == AcType.Search && _plugin.GetDrivingInterface() != null)
            {
                _plugin.GetDrivingInterface().SetTargetSearchParameters(ac);
                return;
            }

            if (ac.actionType == AcType.Level && _plugin.GetLevelInterface() != null)
            {
                _plugin.GetLevelInterface().SetLevelMeasureParameters(ac);
                return;
            }

            if (ac.actionType == AcType.Scan && _plugin.GetScanningInterface() != null)
            {
                _plugin.GetScanningInterface().SetGARSALIAFilterParameters(ac);
                return;
            }

            if (ac.actionType == AcType.PopUIwithOkButton)
            {
                _plugin.ApplyUIwithOkButton(ac, true);
                return;
            }

            if (_plugin.GetProbingInterface() != null)
            {
                var acs = new ActionProfiles();
                acs.acs.Add(ac);
                _plugin.GetProbingInterface().SetAcquisitionProfiles(acs);
            }
        }

        /// <summary>
        /// The reconcile step runs only when the plugin accepted the update and the cached list
        /// holds a profile with the same name and action type; the cached list must be non-null at
        /// that point.
        /// </summary>
        public bool UpdateProbingProfile(InstrumentAction instrumentAction)
        {
            var result = _plugin.GetProbingInterface()?.UpdateProbingProfile(instrumentAction) ?? false;

            // If we just pushed an edit that changed the instrument's active profile,
            // reconcile the MAF client's cached local copies so the echo of the push
            // does not clobber us and the GARSALIA UI dropdown / IsChanged state stays
            // correct.
            if (result && CurrentProbingProfiles.acs.Any(profile => InstrumentAction.NameActionTypeComparer.Equals(profile, instrumentAction)))
            {
                result = UpdateProbingInstrumentAction(instrumentAction);
            }
            return result;
        }

        /// <summary>
        /// Reads the profiles back from the plugin, matches by name and action type, and copies
        /// parameters into the cached object in place, so holders of that reference see the change.
        /// A plugin-side match must exist, or the Equals call throws. Returns true when the two
        /// were already equal.
        /// </summary>
        private bool UpdateProbingInstrumentAction(InstrumentAction instrumentAction)
        {
            bool result = true;
            var fromMafSide = _plugin.GetProbingInterface()?.GetAcquisitionProfiles().acs
                    .FirstOrDefault(profile => InstrumentAction.NameActionTypeComparer.Equals(profile, instrumentAction));
            var fromGarsaliaSide = CurrentProbingProfiles.acs.FirstOrDefault(profile => InstrumentAction.NameActionTypeComparer.Equals(profile, fromMafSide));
            if (!fromMafSide.Equals(fromGarsaliaSide))
            {
                // MAF has substantive changes, sync the GARSALIA-side copy
                result = fromGarsaliaSide.SetParametersEqualTo(fromMafSide);
            }

            return result;
        }



        /// <summary>
        /// Does nothing before Connect has created the connector.
        /// </summary>
        public void EnqueueNewPacket(InstPak packet)
        {
            Connector?.AddToOutgoingQueue(packet);
        }

        public void SetIMeasurementPlacement(IMeasurementPlacement placement)
        {
            if (Connector != null)
            {
                Connector.MeasurementPlacement = placement;
            }
        }


        /// <summary>
        /// Requires Connect to have created the connector.
        /// </summary>
        public void AcceptJumpInstrument(Instrument newInstToy)
        {
            Connector.BuildingInstrument = newInstToy;
        }

        /// <summary>
        /// Reading CanMeasureLevel first refreshes MeasureLevelProfile. The measure is then sent on
        /// a thread-pool task and the method returns at once; results arrive later as level
        /// packets.
        /// </summary>
        public void MeasureLevel()
        {
            if (CanMeasureLevel)
            {
                Task.Run(() =>
                {
                    if (MeasureLevelProfile != null)
                    {
                        _plugin.GetLevelInterface()?.MeasureLevel(MeasureLevelProfile);
                    }
                });
            }
        }

        public void LevelViewWasClosed()
        {
        }

        /// <summary>
        /// No-op while no profiles are cached. Action types for which
        /// ShouldSkipLocalProfilePersistence returns true keep the caller's instance; all others
        /// are stored through MakeCopy.
        /// </summary>
        public void SyncInstrumentActions(IEnumerable<InstrumentAction> instrumentActions, string modelId)
        {
            if (CurrentProbingProfiles != null)
            {
                CurrentProbingProfiles.acs = instrumentActions
                    .Select(a => InstrumentAction.ShouldSkipLocalProfilePersistence(modelId, a.actionType) ? a : a.MakeCopy()).ToList();
            }
        }

        /// <summary>
        /// Only disconnects the plugin; the connector stays registered with the backplane until
        /// Dispose.
        /// </summary>
        public void Disconnect()
        {
            _plugin.Disconnect();
        }

        /// <summary>
        /// Removes this connector from the backplane and disposes the converter, any waiter still
        /// in use, and the initialization event.
        /// </summary>
        public void Dispose()
        {
            BackPlane.RemoveInstrumentConnection(Connector);
            _converter.Dispose();
            _driveInProgressWaiter?.Dispose();
            _takingMeasurementWaiter?.Dispose();
            _initiated?.Dispose();
        }


        public List<NTransform> LastModelTransforms { get; private set; }

        /// <summary>
        /// Set true on a Started scan signal and false on Ended; ToggleMeasurement uses it to
        /// choose between beginning and ending a scan.
        /// </summary>
        private bool scanning = false;
        public InstPakScanSignal.Signal LastScanSignal { get; private set; }
        public InstPakPointScanSignal.Signal LastPointScanSignal { get; private set; }
        public ScanInfo LastScanInfo { get; private set; }

        /// <summary>
        /// Wraps an AutoResetEvent: a Set made before anyone waits is kept until one WaitOne
        /// consumes it. That is why callers create the waiter before sending a command whose
        /// completion might arrive first.
        /// </summary>
        class WaitForInstrumentPacket : IDisposable
        {
            private AutoResetEvent _waiterForPacket;

            public WaitForInstrumentPacket()
            {
                _waiterForPacket = new AutoResetEvent(false);
            }

            public void Reset()
            {
                _waiterForPacket.Reset();
            }

            public void Set()
            {
                _waiterForPacket.Set();
            }

            /// <summary>
            /// A timeout of 0 or less waits forever. Example: WaitOne(120000) gives up after two
            /// minutes and returns false, while WaitOne() returns only once signalled.
            /// </summary>
            public bool WaitOne(int elapsedTimeoutMs = 0)
            {
                if (elapsedTimeoutMs > 0)
                {
                    return _waiterForPacket.WaitOne(elapsedTimeoutMs);
                }
                return _waiterForPacket.WaitOne();
            }

            /// <summary>
            /// A token that cannot be cancelled waits forever and returns true. Otherwise WaitAny
            /// returns index 0 for the packet event, giving true, and 1 for cancellation, giving
            /// false. If both are already signalled, WaitAny reports the lower index, so completion
            /// wins.
            /// </summary>
            public bool WaitOne(CancellationToken cancelToken)
            {
                if (cancelToken.CanBeCanceled == false)
                {
                    return _waiterForPacket.WaitOne();
                }

                return WaitHandle.WaitAny(new[] { _waiterForPacket, cancelToken.WaitHandle }) == 0;

            }


            public void Dispose()
            {
                _waiterForPacket?.Dispose();
            }
        }
    }
}
