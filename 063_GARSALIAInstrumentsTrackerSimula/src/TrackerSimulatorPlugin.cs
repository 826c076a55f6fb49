/*
 * Simulates a laser tracker as an instrument plugin for the host. The constructor builds one
 * capability module per feature and hands each a reference to this plugin; the Get...Interface
 * overrides expose them to the host. Bindable properties raise PropertyChanged, and several also
 * act: a mode change switches probing or scanning, a status change becomes HUD messages, and
 * MoveInstrument starts or stops a timer. On each tick that timer sweeps azimuth and elevation
 * offsets around the last driven point, moves the model joints and can send probe points.
 * RegisterConnectionEventHandler must run once before Connect, because every message to the host
 * goes through that handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Commands;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    public class TrackerSimulatorPlugin : InstrumentPluginBase, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger is shared by all instances; its name string is used as given.
        /// </summary>
        private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger("FakeInstrumentAddIn");

        #region constructor
        /// <summary>
        /// The base receives the units profile for this plugin: degrees, millimetres, Celsius and
        /// millibar.
        /// </summary>
        public TrackerSimulatorPlugin() : base(new UnitsProfile { AngleUnits = UnitOfAngle.UnitType.Degrees,
            LengthUnits = UnitOfLength.UnitType.Millimeters, TemperatureUnits = UnitOfTemperature.UnitType.Celsius,
            PressureUnits = UnitOfPressure.UnitType.Millibar })
        {
            _offsetTransform = new NTransform();

            CurrentMeasurementMode = MeasurementMode.Probing;
            CurrentMeasurementStatus = MeasStatus.ReadyToMeasure;
            // Written to the field directly, so no change notification is raised. Condition starts
            // as Error, which SendGeneralStatusMsg maps to a command-failure HUD state.
            _currentCondition = Condition.Error;

            // The sweep starts at azimuth 0 and elevation 90, with both multipliers at +1.
            // Stopping movement or changing the range restores the same 0/90 values.
            Azimuth = 0.0d;
            AzimuthIncrementMultiplier = 1;
            Elevation = 90.0d;
            ElevationIncrementMultiplier = 1;

            // The numeric field and its display text are set as a pair here; afterwards the text
            // setters derive both from one input.
            _movementRange = 40.0d;
            _movementRangeText = "40.0";

            // Used directly as Timer.Interval, so the value is in milliseconds (5 ms by default).
            _updateInterval = 5.0d;
            _updateIntervalText = "5";

            _basicStatusInfo = "info";
            _detailedStatusInfo = "A lot more information, maybe including details re. recovery of an error condition.";

            // Each module is given this plugin; Modeling instead is built from the plugin's .lst
            // file name.
            Probing = new TrackerSimulatorProbing(this);
            Scanning = new TrackerSimulatorScanning(this);
            Driving = new TrackerSimulatorDriving(this);
            Weather = new TrackerSimulatorWeather(this);
            RemoteGui = new TrackerSimulatorRemoteGui(this);
            Modeling = new InstrumentModeling(TrackerSimulatorPluginInfo.PluginLstFilename);
            Level = new TrackerSimulatorLevel(this);

            // The command parameter must be a string holding an integer; Int32.Parse throws on
            // other text, and on null.
            OnInstrumentButtonPress = new DelegateCommand<object>((val) => { this.SimulateButtonPress(Int32.Parse((string)val)); });
            OnUpdateMeasurementStatus = new DelegateCommand(this.OnMeasurementStatusChanged);
            // Binds to a method of Probing, so Probing must already be assigned above.
            OnTraceButtonClicked = new DelegateCommand(this.Probing.TraceProgrammableButtons);
            OnSendStatusToHost = new DelegateCommand(this.SendDetailedStatus);
        }
        #endregion constructor

        #region capability-modules

        /// <summary>
        /// Each capability has a typed property for local use and a base-typed getter that the host
        /// calls.
        /// </summary>
        public TrackerSimulatorProbing Probing { get; }
        public override ProbingCapabilityBase GetProbingInterface() => Probing;

        public TrackerSimulatorScanning Scanning { get; }
        public override ScanningCapabilityBase GetScanningInterface() => Scanning;

        internal TrackerSimulatorDriving Driving { get; }
        public override DrivingCapabilityBase GetDrivingInterface() => Driving;

        public TrackerSimulatorWeather Weather { get; }
        public override WeatherCapabilityBase GetWeatherStationInterface() => Weather;

        private TrackerSimulatorRemoteGui RemoteGui { get; }
        public override RemoteGuiCapabilityBase GetRemoteGuiInterface() => RemoteGui;

        private InstrumentModeling Modeling { get; }
        public override ModelCapabilityBase GetModelingInterface() => Modeling;

        private TrackerSimulatorLevel Level { get; }
        public override LevelCapabilityBase GetLevelInterface() => Level;
        #endregion capability-modules

        #region properties

        public bool IsProbing => (CurrentMeasurementMode == MeasurementMode.Probing);
        /// <summary>
        /// Both flags are derived and have no setters, so the mode setter raises their change
        /// notifications itself.
        /// </summary>
        public bool IsSpatialProbing => IsProbing && Probing.CurrentAcquisitionProfile == AcquisitionProfile.SpatialScan;

        private MeasurementMode _currentMeasurementMode;
        public MeasurementMode CurrentMeasurementMode
        {
            get { return _currentMeasurementMode; }
            set
            {
                // Assigning the current mode again raises nothing and does not switch probing or
                // scanning again.
                if (value == _currentMeasurementMode) return;
                _currentMeasurementMode = value;
                RaisePropertyChanged("CurrentMeasurementMode");
                RaisePropertyChanged("IsProbing");
                RaisePropertyChanged("IsSpatialProbing");
                // Runs after the notifications and calls SwitchToProbing or SwitchToScanning.
                this.OnMeasurementModeChanged();
            }
        }


        private MeasStatus _currentMeasurementStatus;
        public MeasStatus CurrentMeasurementStatus
        {
            get { return _currentMeasurementStatus; }
            set
            {
                if (value == _currentMeasurementStatus) return;
                _currentMeasurementStatus = value;
                RaisePropertyChanged("CurrentMeasurementStatus");
                // Each real change sends the status text and the matching HUD state to the host.
                this.OnMeasurementStatusChanged();
            }
        }


        private Condition _currentCondition;
        public Condition CurrentCondition
        {
            get { return _currentCondition; }
            set
            {
                if (value == _currentCondition) return;
                _currentCondition = value;
                RaisePropertyChanged("CurrentCondition");
            }
        }


        private string _basicStatusInfo;
        public string BasicStatusInfo
        {
            get { return _basicStatusInfo; }
            set
            {
                if (value == _basicStatusInfo) return;
                _basicStatusInfo = value;
                RaisePropertyChanged("BasicStatusInfo");
            }
        }


        private string _detailedStatusInfo;
        public string DetailedStatusInfo
        {
            get { return _detailedStatusInfo; }
            set
            {
                if (value == _detailedStatusInfo) return;
                _detailedStatusInfo = value;
                RaisePropertyChanged("DetailedStatusInfo");
            }
        }


        /// <summary>
        /// Starts as a newly constructed NTransform and is replaced only through
        /// SetOffsetTransform, after the offset dialog is confirmed.
        /// </summary>
        private NTransform _offsetTransform;


        private bool _moveInstrument;
        public bool MoveInstrument
        {
            get { return _moveInstrument; }
            set
            {
                if (value == _moveInstrument) return;
                _moveInstrument = value;
                RaisePropertyChanged("MoveInstrument");
                // True creates and starts the sweep timer; false stops it and sends one final
                // probe point.
                this.OnMoveInstrumentChanged();
            }
        }


        private bool _updateProbe;
        /// <summary>
        /// Read on every timer tick: while true, each tick sends the current swept point as a probe
        /// measurement.
        /// </summary>
        public bool UpdateProbe
        {
            get { return _updateProbe; }
            set
            {
                if (value == _updateProbe) return;
                _updateProbe = value;
                RaisePropertyChanged("UpdateProbe");
            }
        }


        private double _updateInterval;
        private string _updateIntervalText;
        public string UpdateIntervalText
        {
            get { return _updateIntervalText; }
            set
            {
                // Text that does not parse is ignored, so the stored interval and text stay as
                // they were.
                if (!Double.TryParse(value, out _)) return;
                // Limited to 1–5000 ms; for example "0.2" becomes 1 and "9000" becomes 5000.
                var val = double.Parse(value).Clamp(1.0, 5000.0);
                // The text is rewritten even when the number is unchanged, but notification and
                // the timer update happen only on a real change. For example, "6000" while at 5000
                // stores "5000" with no event.
                _updateIntervalText = val.ToString();

                if (val == _updateInterval) return;
                _updateInterval = val;
                RaisePropertyChanged("UpdateIntervalText");
                // Passes the new interval to the running timer, if there is one.
                this.OnUpdateIntervalChanged();
            }
        }


        private double _movementRange;
        private string _movementRangeText;
        public string MovementRangeText
        {
            get { return _movementRangeText; }
            set
            {
                if (!Double.TryParse(value, out _)) return;
                // Limited to 1–90; out-of-range input is clamped, not rejected.
                var val = double.Parse(value).Clamp(1.0d, 90.0d);
                _movementRangeText = val.ToString();

                if (val == _movementRange) return;
                _movementRange = val;
                RaisePropertyChanged("MovementRangeText");
                // A new range restarts the sweep from azimuth 0 and elevation 90; the direction
                // multipliers keep their current signs.
                Azimuth = 0.0d;
                Elevation = 90.0d;
            }
        }
        #endregion properties

        #region live-action-handling

        private Timer _instUpdateTimer;
        /// <summary>
        /// Offsets added to the last driven point's spherical angles on each tick; the multipliers
        /// are ±1 and set the step direction.
        /// </summary>
        internal double Azimuth { get; set; }
        internal int AzimuthIncrementMultiplier { get; set; }
        internal double Elevation { get; set; }
        internal int ElevationIncrementMultiplier { get; set; }

        private void OnMoveInstrumentChanged()
        {
            if (MoveInstrument)
            {
                // A new timer is made each time movement starts. No SynchronizingObject is set, so
                // Elapsed fires on a thread-pool thread, not the UI thread.
                _instUpdateTimer = new Timer();
                _instUpdateTimer.Interval = _updateInterval;
                _instUpdateTimer.Elapsed += this.OnTrackerMovementTimerTicked;
                _instUpdateTimer.Start();
            }
            else
            {
                // Reached only after a true-to-false change, because the setter ignores equal
                // values. The timer created on start therefore exists here.
                _instUpdateTimer.Stop();
                _instUpdateTimer = null;

                // Resets the offsets, then sends one probe point at the last driven point so the
                // host sees the tracker back at its nominal position.
                Azimuth = 0.0d;
                Elevation = 90.0d;
                this.Driving.GetLastDrivenPoint(out NVector3 lastDrivenPoint);

                var data = new Measurement(this.IsSimulating);
                var approachVec = MeasurementUtilities.GetApproachVector(lastDrivenPoint);
                var rnd = new Random();
                // Random.Next excludes its upper bound, so the fourth argument is 18–21 and rms is
                // 0.001–0.005.
                data.Add3dProbeMeas(lastDrivenPoint, approachVec, DateTime.Now, rnd.Next(18, 22), rms: rnd.Next(1, 6)/ 1000.0);
                // The model transforms are pushed before the probe update is sent.
                this.Modeling.UpdateAndPushModelTransforms();
                this.SendProbeUpdate(data);
            }
        }


        private void OnUpdateIntervalChanged()
        {
            // The timer exists only while moving; when stopped, the stored interval is used the
            // next time movement starts.
            if (_instUpdateTimer == null) return;
            _instUpdateTimer.Interval = _updateInterval;
        }


        private void OnTrackerMovementTimerTicked(object sender, ElapsedEventArgs e)
        {
            //  Move tracker head
            _logger.Info("azVal In = " + Azimuth.ToString() + ", elVal In = " + Elevation.ToString());
            // Azimuth reverses whenever it is at or beyond ±range, whatever its direction. With
            // range 40 it climbs 0.1 per tick from 0 to about 40, then falls to about −40, and so
            // on. The bounds are approximate because the steps add up in floating point.
            if (this.Azimuth >= this._movementRange || this.Azimuth <= -this._movementRange)
            {
                this.AzimuthIncrementMultiplier = -this.AzimuthIncrementMultiplier;
            }
            this.Azimuth += 0.1d * AzimuthIncrementMultiplier;
            // Elevation reverses only when moving outward past a bound. From the start value 90
            // with range 40, the first tick flips it to −1. It then falls 0.1 per tick until about
            // −40 and climbs from there.
            if ((this.Elevation >= this._movementRange && this.ElevationIncrementMultiplier > 0)
                || (this.Elevation <= -this._movementRange && this.ElevationIncrementMultiplier < 0))
            {
                this.ElevationIncrementMultiplier = -this.ElevationIncrementMultiplier;
            }
            this.Elevation += 0.1d * ElevationIncrementMultiplier;
            _logger.Info("azVal Out = " + Azimuth.ToString() + ", elVal Out = " + Elevation.ToString());

            //  calculate new Cartesian tracker point based an nominal position and offset angles
            this.Driving.GetLastDrivenPoint(out NVector3 lastDrivenPoint);
            // The last driven point is converted to spherical form, the offsets are added to phi
            // (azimuth) and theta (elevation), and the result is converted back to Cartesian.
            var pos = new NVectorSpheric(lastDrivenPoint);
            _logger.Info("current pos spherical: " + pos);
            pos.phi += this.Azimuth;
            pos.theta += this.Elevation;
            _logger.Info("current pos after offsets: " + pos);
            var curTrackerPoint = pos.GetCartesian();

            //  move Model joint angles
            UpdateModel(1, pos.theta);
            UpdateModel(3, pos.phi - 90.0d);


            if (this.UpdateProbe)
            {
                var data = new Measurement(this.IsSimulating);
                var approachVec = MeasurementUtilities.GetApproachVector(curTrackerPoint);
                var rnd = new Random();
                // This point's fourth argument is 65–71; rms is 0.001–0.005, as in the stop point.
                data.Add3dProbeMeas(curTrackerPoint, approachVec, DateTime.Now, rnd.Next(65, 72), rms: rnd.Next(1, 6) / 1000.0);
                this.SendProbeUpdate(data);
            }
        }

        #endregion live-action-handling

        #region plugin-api
        /// <summary>
        /// Accepts exactly one handler; any second call throws ArgumentException, even with the
        /// same handler.
        /// </summary>
        public override void RegisterConnectionEventHandler(IInstrumentConnectionEventHandler handler)
        {
            if (this.HostConnectEventHandler == null)
            {
                this.HostConnectEventHandler = handler;
                return;
            }
            else
            {
                throw new ArgumentException("HostConnectEventHandler can only be set once!");
            }
        }


        public override ConnectionAttributes Connect(ConnectionAttributes inputConnectionAttributes, out StatusChangedEventArgs conStatus)
        {
            // Every send path uses this handler, so connecting without one is refused.
            if (this.HostConnectEventHandler == null)
                throw new InvalidOperationException("RegisterConnectionEventHandler() must be called before connecting!");

            _logger.Debug("ConnectionAttributes modelID = " + inputConnectionAttributes.PluginAndInstrument.InstId);

            // The name ends with today's date formatted in the current culture.
            var statusArgs = new StatusChangedEventArgs
            {
                instrumentName = "SimGARSALIA|Fake Inst|" + DateTime.Today.Date.ToString(),
            };
            // The host receives the name, then Initialize (its capability setup, which opens this
            // window) before the connected and ready HUD states, and the modules are told only
            // after that.
            this.HostConnectEventHandler.OnStatusChangedHandler(statusArgs);
            this.SendHudStatusMessage(hudStatusType.Initialize);
            this.SendHudStatusMessage(hudStatusType.hudTypePiersConnectedLocal);
            this.SendHudStatusMessage(hudStatusType.hudTypePiersMeasureReady);

            // The modules are told only after the HUD sequence above has been sent.
            this.Probing.OnConnected();
            this.Driving.OnConnected();
            this.Weather.OnConnected();
            // Reports the connected-local state through the out argument and returns the caller's
            // attributes object as is.
            conStatus = new StatusChangedEventArgs
            {
                hudStat = hudStatusType.hudTypePiersConnectedLocal
            };
            return inputConnectionAttributes;
        }

        public override bool Disconnect()
        {
            // Only closes the remote GUI window, and always reports success.
            RemoteGui.CloseWindow();
            return true;
        }

        public override bool Reinitialize()
        {
            return true;
        }

        /// <summary>
        /// Accepted and ignored, as is RequestPositionUpdate below.
        /// </summary>
        public override void RequestModelUpdate()
        {

        }


        public override void RequestPositionUpdate()
        {

        }


        internal void SendProbeUpdate(Measurement meas)
        {
            // Measurements with no points are dropped; otherwise a registered handler is required,
            // since it is dereferenced.
            if (meas.pointData.Count > 0)
                this.HostConnectEventHandler.OnUpdate(meas);
        }


        /// <summary>
        /// Sends the basic and detailed texts as two lines, with a HUD state taken from
        /// CurrentCondition.
        /// </summary>
        private void SendDetailedStatus()
        {
            SendGeneralStatusMsg(this.BasicStatusInfo + Environment.NewLine + this.DetailedStatusInfo);
        }


        private void SendGeneralStatusMsg(string msg)
        {
            var statusArgs = new StatusChangedEventArgs
            {
                generalStatusMsg = msg,
            };

            // Maps the condition to a HUD state; any unmapped value throws ArgumentException
            // before anything is sent.
            switch (this.CurrentCondition)
            {
                case Condition.WaitingForController:
                    statusArgs.hudStat = hudStatusType.hudTypePiersWaitForAck;
                    break;
                case Condition.CompletedController:
                    statusArgs.hudStat = hudStatusType.hudTypePiersAckReceived;
                    break;
                case Condition.Error:
                    statusArgs.hudStat = hudStatusType.hudTypePiersCommandFailure;
                    break;
                case Condition.Precondition:
                    statusArgs.hudStat = hudStatusType.hudTypePiersPreCondition;
                    break;
                case Condition.Warning:
                    statusArgs.hudStat = hudStatusType.hudTypePiersWarning;
                    break;
                case Condition.WarningDontUnpopOnReady:
                    statusArgs.hudStat = hudStatusType.hudTypePiersWarningLine2;
                    break;
                case Condition.Information:
                    statusArgs.hudStat = hudStatusType.hudTypePiersInformation;
                    break;
                case Condition.Disconnected:
                    statusArgs.hudStat = hudStatusType.hudTypePiersNotConnected;
                    break;
                default: throw new ArgumentException();
            }
            this.HostConnectEventHandler.OnStatusChangedHandler(statusArgs);
        }


        internal void SendOnConnectionAttributesChanged(ConnectionAttributes attrs)
        {
            this.HostConnectEventHandler.OnConnectionAttributesChanged(attrs);
        }

        /// <summary>
        /// Stops the current acquisition before passing on MeasureReadyOmitGui. A NotReadyToMeasure
        /// status maps to that state, so setting it ends any measurement in progress.
        /// </summary>
        public override void SendHudStatusMessage(hudStatusType hudStatus, string optionalGeneralStatusMessage = null)
        {
            if (hudStatus == hudStatusType.hudTypePiersMeasureReadyOmitGui)
                this.Probing.StopMeasure(this.Probing.GetCurrentAcquisitionProfile());

            base.SendHudStatusMessage(hudStatus, optionalGeneralStatusMessage);
        }


        public override bool GetSystemInfo(out List<string> sysInfo)
        {
            // Fixed identity strings; the call always succeeds.
            sysInfo = new List<string>
            {
                "GARSALIA Laser Tracker Simulator",
                "S/N 54321"
            };
            return true;
        }


        /// <summary>
        /// Automation mode is refused here; the automation entries in ShowSettings only write a log
        /// line.
        /// </summary>
        public override bool SetAutomationMode(bool on)
        {
            return false;
        }


        public override bool SwitchToProbing()
        {
            // The scanner is switched off before the probe tip is selected.
            this.Scanning.OnScannerSwitchedOff();
            this.Probing.SwitchToCurrentProbeTip();

            return true;
        }


        public override bool SwitchToScanning()
        {
            // Stops the "Spatial Scan" profile by name before changing to the scanning tip and
            // turning the scanner on.
            this.Probing.StopMeasure("Spatial Scan");
            this.Probing.SwitchToScanningTip();
            this.Scanning.OnScannerSwitchedOn();
            return true;
        }


        public override bool HasSettingsToShow(out List<string> settingsNames)
        {
            // These names must match the cases in ShowSettings exactly; any other name falls
            // through to false.
            settingsNames = new List<string>
            {
                "Switch to Scanning",
                "Switch to Probing",
                "Automation Mode ON",
                "Automation Mode OFF",
                "Set Probing Offset Frame"
            };
            return true;
        }


        /// <summary>
        /// Returns the switch result for the two switch entries and true for the automation
        /// entries. It returns false for the offset frame, whose edited value is handled in
        /// ApplyUIwithOkButton by matching the action name set here.
        /// </summary>
        public override bool ShowSettings(string settingsName, out InstrumentAction results)
        {
            results = null;

            switch (settingsName)
            {
                case "Switch to Scanning":
                    return this.SwitchToScanning();
                case "Switch to Probing":
                    return this.SwitchToProbing();
                case "Automation Mode ON":
                    _logger.Info("Automation Mode ON");
                    return true;
                case "Automation Mode OFF":
                    _logger.Info("Automation Mode OFF");
                    return true;
                case "Set Probing Offset Frame":
                    var offsetAction = new InstrumentAction(AcType.PopUIwithOkButton) { name = "Offset Transform" };
                    // The current offset is offered as the dialog's starting value.
                    var param = new ActionParamNTransform("Offset Transform", this._offsetTransform);
                    offsetAction.parameters.Add(param);
                    this.HostConnectEventHandler.OnPopUIwithOkButton(offsetAction, "Apply Offset");
                    break;
            }

            return false;
        }


        public override void ApplyUIwithOkButton(InstrumentAction settings, bool closedWithOK)
        {
            // Only the offset dialog is handled, and the offset is applied only when it closed
            // with OK.
            if (!closedWithOK || settings.name != "Offset Transform") return;
            // A new action that carries only the chosen transform is sent to the host, not the
            // dialog's own action.
            var transformAction = new InstrumentAction(AcType.PopUIwithOkButton) { name = "Offset Transform" };
            this.SetOffsetTransform(transformAction, settings);
            this.HostConnectEventHandler.OnTransformOffsetChanged(transformAction);
        }

        private void SetOffsetTransform(InstrumentAction offsetAction, InstrumentAction settings = null)
        {
            // Uses the "Offset Transform" parameter from settings. If settings is null, or the
            // parameter is missing or of another type, the current offset is reapplied unchanged.
            var transParam = (settings?.GetParameterByName("Offset Transform") as ActionParamNTransform)
                ?? new ActionParamNTransform("Offset Transform", this._offsetTransform);
            this._offsetTransform = transParam.value;
            offsetAction.parameters.Add(transParam);
        }


        public override bool WriteToInstrumentUI(IUiDisplayUpdate instUIUpdate)
        {
            return false;
        }


        /// <summary>
        /// Only logs the transform and reports success; nothing is stored. InstrumentToWorking
        /// below does the same.
        /// </summary>
        public override bool InstrumentToWorld(NTransform instToWorld)
        {
            _logger.Info("instToWorld received: " + instToWorld);
            return true;
        }


        public override bool InstrumentToWorking(NTransform instToWorking)
        {
            _logger.Info("instToWorking received: " + instToWorking);
            return true;
        }


        public override bool MeasureScanPerimeters(InstrumentAction scanAction)
        {
            return false;
        }


        public override bool HasHomeCommand()
        {
            return true;
        }


        /// <summary>
        /// Homing only reports a measure-ready state and succeeds.
        /// </summary>
        public override bool Home()
        {
            this.SendHudStatusMessage(hudStatusType.hudTypePiersMeasureReady);
            return true;
        }
        #endregion plugin-api

        #region Local-UI

        /// <summary>
        /// Commands for the local simulator window, created in the constructor.
        /// </summary>
        public ICommand OnInstrumentButtonPress { get; }
        public ICommand OnUpdateMeasurementStatus { get; }
        public ICommand OnTraceButtonClicked { get; }
        public ICommand OnSendStatusToHost { get; }

        private void SimulateButtonPress(int buttonId)
        {
            var pr = this.Probing;
            // Looks up the function with the disable hit type; only Measure/Stop and Send Update are
            // handled here, the rest go back to Probing.
            var temp = pr.ProgrammableButtonSet.GetButtonFunction(buttonId, eButtonHitType.disable);
            switch (temp)
            {
                case ProgrammableButtonFunctions.MeasureStop:
                    // In Probing mode, Measure/Stop measures with the current acquisition profile;
                    // in any other mode it goes to the scanning module.
                    if (this.CurrentMeasurementMode == MeasurementMode.Probing)
                    {
                        this.Probing.Measure(this.Probing.GetCurrentAcquisitionProfile());
                        break;
                    }
                    if (this.CurrentMeasurementMode != MeasurementMode.Probing)
                    {
                        this.Scanning.ScanButtonHitInFakesWindow();
                        break;
                    }
                    break;
                case ProgrammableButtonFunctions.SendUpdate:
                    // The random update goes straight to the host, without the empty-measurement
                    // check in SendProbeUpdate.
                    var update = TrackerSimulatorProbing.SendRandomUpdate();
                    this.HostConnectEventHandler.OnUpdate(update);
                    break;
                default:
                    pr.OnButtonEvent(buttonId, eButtonHitType.disable);
                    break;
            }
        }


        private void OnMeasurementStatusChanged()
        {
            hudStatusType newHudState;
            var status = this.CurrentMeasurementStatus;
            // The status text is always sent first; an unmapped status then throws
            // ArgumentException after that text has gone out.
            this.SendMeasurementStatusMsg(status.ToString());
            switch (this.CurrentMeasurementStatus)
            {
                case MeasStatus.ReadyToMeasure:
                    newHudState = hudStatusType.hudTypePiersMeasureReady;
                    break;
                case MeasStatus.NotReadyToMeasure:
                    newHudState = hudStatusType.hudTypePiersMeasureReadyOmitGui;
                    break;
                case MeasStatus.WaitingForMove:
                    newHudState = hudStatusType.hudTypePiersWaitForMove;
                    break;
                case MeasStatus.WaitingForStable:
                    newHudState = hudStatusType.hudTypePiersWaitForStable;
                    break;
                case MeasStatus.WaitingForSmr:
                    newHudState = hudStatusType.hudTypePiersMoveTo;
                    break;
                case MeasStatus.MeasurementInProgress:
                    newHudState = hudStatusType.hudTypePiersMeasuring;
                    break;
                case MeasStatus.MeasurementDone:
                    newHudState = hudStatusType.hudTypePiersMeasureDone;
                    // For MeasurementDone the host receives MeasureReady, then MeasureDone, then
                    // MeasureReady again from the check after the switch.
                    this.SendHudStatusMessage(hudStatusType.hudTypePiersMeasureReady, string.Empty);
                    break;
                default:
                    throw new ArgumentException();
            }
            this.SendHudStatusMessage(newHudState);
            if (newHudState == hudStatusType.hudTypePiersMeasureDone)
                this.SendHudStatusMessage(hudStatusType.hudTypePiersMeasureReady, string.Empty);
        }


        private void OnMeasurementModeChanged()
        {
            // Any mode other than Probing or Scanning has no effect.
            switch (this.CurrentMeasurementMode)
            {
                case MeasurementMode.Probing:
                    this.SwitchToProbing();
                    break;
                case MeasurementMode.Scanning:
                    this.SwitchToScanning();
                    break;
            }
        }


        /// <summary>
        /// Does nothing unless the model has at least two links and linkIdx is in range. Link 3
        /// rotates about y, every other link about z; for example, UpdateModel(3, 30) sets link 3's
        /// y rotation to 30. Each call pushes the transforms.
        /// </summary>
        public void UpdateModel(int linkIdx, double linkValue)
        {
            var links = this.Modeling.GetLinkTransforms();
            if ((links.Count < 2) || linkIdx >= links.Count) return;
            var comp = NAngleVector.Component.z;
            switch (linkIdx)
            {
                case 3:
                    comp = NAngleVector.Component.y;
                    break;
            }
            links[linkIdx].SetRotationComponent(comp, linkValue, false);
            this.Modeling.UpdateAndPushModelTransforms();
        }
        #endregion local-ui

        #region notify-changed

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name when no argument is given; the setters here pass
        /// names explicitly, so the mode setter can also notify the derived flags.
        /// </summary>
        public void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion notify-changed
        /// <summary>
        /// Always true; every Measurement built in this class is created with this flag.
        /// </summary>
        public override bool IsSimulating => true;
    }
}
