/*
 * Simulates a tracker's probing capability for the host. It keeps a list of selectable reflector
 * targets, two acquisition profiles (single point and spatial scan) and programmable button sets,
 * and it pushes fake measurements to the registered IProbeEventHandler. RegisterProbeEventHandler
 * must run before connecting or changing profile, because most notification paths call that
 * handler. Single points are built synchronously from the parent's last driven point. A spatial
 * scan runs an async loop that fills a shared Measurement under _ptScanLock and hands it to the
 * host in packets; ending the scan clears the loop flag, cancels the token and flushes any
 * remaining points.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Commands;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
	public class TrackerSimulatorProbing : ProbingCapabilityBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Owning plugin; supplies IsSimulating, the unit profile, the measurement mode, the
		/// driving capability and the HUD status messages.
		/// </summary>
		private readonly TrackerSimulatorPlugin _parent;
		/// <summary>
		/// Target list shared by GetSelectableTargets, SelectTarget and UpdateProbe; UpdateProbe
		/// can append to it.
		/// </summary>
		private readonly SelectableTargets _fakeSelectableTargets;
		private AcquisitionProfile		_currentAcquisitionProfile = AcquisitionProfile.SinglePoint;
		private IProbeEventHandler		_hostProbingEventHandler;
		private targetType				_currentTargetType = targetType.tt_reflector_default;
		private string					_ballRadius = "3";
		private string					_probeName = "3mm Probe Ball";
		/// <summary>
		/// Public field that GetProgrammableButtonSet replaces with a simulated set when it is null
		/// or named "Not Set".
		/// </summary>
		public ProgrammableButtonSet	ProgrammableButtonSet;
		private ProgrammableButtonSet	_programmableRemoteButtonSet;
		/// <summary>
		/// Points generated per pass of the scan loop; clamped to 1..500 when set through its text
		/// property.
		/// </summary>
		private int						_spatialScanningPtsPerSecond = 100;
		private string					_spatialScanningPtsPerSecondText = "100";
		/// <summary>
		/// Point count at which the scan loop sends a packet; clamped to 1..100 when set through
		/// its text property.
		/// </summary>
		private int						_spatialScanningPtsPerPacket = 100;
		private string					_spatialScanningPtsPerPacketText = "100";
		/// <summary>
		/// Set for the duration of SendSingleMeasurement so that Measure ignores requests made
		/// while a point is being taken.
		/// </summary>
		private bool					_isMeasuringSinglePt;
		private bool					_isPtScanning;
		/// <summary>
		/// Guards _ptScanMeas, which the scan loop, the thread-pool packet sender and EndFakeScan
		/// all read and replace.
		/// </summary>
		private readonly object			_ptScanLock;
		/// <summary>
		/// Points gathered since the last packet; each send replaces it with a fresh Measurement
		/// instead of clearing it.
		/// </summary>
		private Measurement				_ptScanMeas;
		/// <summary>
		/// Run flag polled by DoFakeScan; StartFakeScan sets it and EndFakeScan clears it.
		/// </summary>
		private bool					loopCheck;

		public event PropertyChangedEventHandler PropertyChanged;
		public void RaisePropertyChanged([CallerMemberName] string name = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		public AcquisitionProfile CurrentAcquisitionProfile
		{
			get => _currentAcquisitionProfile;
			// Stops any running scan before switching, then notifies this view, the parent's
			// IsSpatialProbing binding and the host. The host handler must already be registered,
			// because both StopMeasure and the last line call it.
			set
			{
				if (value == _currentAcquisitionProfile) return;
				StopMeasure("");
				_currentAcquisitionProfile = value;
				RaisePropertyChanged();
				_parent.RaisePropertyChanged(nameof(TrackerSimulatorPlugin.IsSpatialProbing));
				_hostProbingEventHandler.OnMeasureProfileChange(GetStringForCurrentAcquisitionProfile());
			}
		}

		public targetType CurrentTargetType
		{
			get => _currentTargetType;
			set
			{
				if (value == _currentTargetType) return;
				_currentTargetType = value;
				RaisePropertyChanged();
			}
		}

		public string BallRadius
		{
			get => _ballRadius;
			set
			{
				if (value == _ballRadius) return;
				_ballRadius = value;
				RaisePropertyChanged();
			}
		}

		public string ProbeName
		{
			get => _probeName;
			set
			{
				if (value == _probeName) return;
				_probeName = value;
				RaisePropertyChanged();
			}
		}

		public string SpatialScanningPtsPerSecondText
		{
			get => _spatialScanningPtsPerSecondText;
			set
			{
				// Non-numeric input is ignored and numbers are clamped to 1..500, so "800" stores
				// "500" and makes the loop generate 500 points per pass.
				if (!int.TryParse(value, out var ptsPerSec)) return;
				if (ptsPerSec < 1) { ptsPerSec = 1; }
				else if (ptsPerSec > 500) { ptsPerSec = 500; }
				if (value == _spatialScanningPtsPerSecondText) return;
				_spatialScanningPtsPerSecondText = ptsPerSec.ToString();
				RaisePropertyChanged();
				_spatialScanningPtsPerSecond = ptsPerSec;
			}
		}
		
		public string SpatialScanningPtsPerPacketText
		{
			get => _spatialScanningPtsPerPacketText;
			set
			{
				// Same pattern as the points-per-second text with the range 1..100; for example
				// "0" becomes "1", which sends a packet after every point.
				if (!int.TryParse(value, out var ptsPerPacket)) return;
				if (ptsPerPacket < 1) { ptsPerPacket = 1; }
				else if (ptsPerPacket > 100) { ptsPerPacket = 100; }
				if (value == _spatialScanningPtsPerPacketText) return;
				_spatialScanningPtsPerPacketText = ptsPerPacket.ToString();
				RaisePropertyChanged();
				_spatialScanningPtsPerPacket = ptsPerPacket;
			}
		}
		
		public ICommand OnProbeUpdateButtonClicked { get; }
		private static readonly ILogIt _logger = LogItFactory.Instance.GetLogger("TrackerSimulatorProbing");
		/// <summary>
		/// EndFakeScan replaces this after each cancel, so the next scan starts with an uncancelled
		/// token.
		/// </summary>
		private CancellationTokenSource scanTokenSource = new CancellationTokenSource();


		public TrackerSimulatorProbing(TrackerSimulatorPlugin parent)
		{
			_parent = parent;
			_ptScanLock = new object();
			_ptScanMeas = new Measurement(parent.IsSimulating);
			OnProbeUpdateButtonClicked = new DelegateCommand(UpdateProbe);
			_fakeSelectableTargets = MakeSelectableTargets();
			// Must run after _parent is assigned, since it reads _parent.UnitsProfile for the
			// separation units.
			SetupAcquisitionProfiles();
		}

		/// <summary>
		/// Builds four simulated reflectors with the first one preselected. Offsets are in
		/// millimetres: 19.05 is 0.75 in × 25.4 and 6.35 is 0.25 in × 25.4.
		/// </summary>
		private static SelectableTargets MakeSelectableTargets()
		{
			var st = new SelectableTargets
			{
				targets =
				{
					new SelectableTarget(targetType.tt_reflector_rrr, true) { name = "RRR 1.5in Rad", planarOffset = 19.05, radialOffset = 19.05 },
					new SelectableTarget(targetType.tt_reflector_rrr, true) { name = "RRR 0.5in Rad", planarOffset = 6.35, radialOffset = 6.35},
					new SelectableTarget(targetType.tt_reflector_brr, true) { name = "BRR 1.5in Rad", planarOffset = 19.05, radialOffset = 19.05},
					new SelectableTarget(targetType.tt_reflector_brr, true) { name = "BRR 0.5in Rad", planarOffset = 6.35, radialOffset = 6.35},
				}
			};
			st.targets[0].lastSelected = true;
			return st;
		}

		/// <summary>
		/// Registers both profiles in the inherited acProfiles. The action and parameter names are
		/// the exact strings that GetAcquisitionProfileFromString, SetAcquisitionProfiles and
		/// SendSingleMeasurement look up, so renaming one breaks those lookups. The integer
		/// parameter defaults do not feed the scan fields; those start at 100 and change only
		/// through SetAcquisitionProfiles or the text properties.
		/// </summary>
		private void SetupAcquisitionProfiles()
		{
			var singlePoint = new InstrumentAction(AcType.SinglePoint) { name = "Single Point" };
			var timeParam = new TimeActionParamRangedDouble("Sample Time", UnitOfTime.UnitType.SECOND_TYPE, 0.1, 0.05, 10);
			singlePoint.parameters.Add(timeParam);
			acProfiles.acs.Add(singlePoint);

			var spatialScan = new InstrumentAction(AcType.SpatialScan) { name = "Spatial Scan" };
			var lengthParam = new LengthActionParamRangedDouble("Separation", _parent.UnitsProfile.LengthUnits, 2, 0.100, 25);
			var ptsPerSec	= new ActionParamInt("Points Per Second", 20);
			var ptsPerPkt	= new ActionParamInt("Points Per Packet", 10);
			spatialScan.parameters.Add(lengthParam);
			spatialScan.parameters.Add(ptsPerSec);
			spatialScan.parameters.Add(ptsPerPkt);
			acProfiles.acs.Add(spatialScan);
		}

		#region -----------------Owner Functions----------------------------

		/// <summary>
		/// The handler can be set only once; a second call throws even if it passes the same
		/// handler.
		/// </summary>
		public override void RegisterProbeEventHandler(IProbeEventHandler handler)
		{
			if (_hostProbingEventHandler == null)
			{
				_hostProbingEventHandler = handler;
			}
			else
			{
				throw new InvalidOperationException("Cannot change the probe event handler once it's been set!");
			}
		}

		/// <summary>
		/// Announces the current profile and then the current tip to the host, and throws if no
		/// handler is registered yet.
		/// </summary>
		internal void OnConnected()
		{
			if (_hostProbingEventHandler == null) throw new InvalidOperationException("Probe Event Handler (RegisterProbeEventHandler()) must be registered prior to connecting!");
			_hostProbingEventHandler.OnMeasureProfileChange(GetStringForCurrentAcquisitionProfile());
			SwitchToCurrentProbeTip();
		}

		#endregion

		#region -----------------IProbeCapability----------------------------

		public override string GetCurrentAcquisitionProfile() => GetStringForCurrentAcquisitionProfile();
		public override ActionProfiles GetAcquisitionProfiles() => acProfiles;

		public override bool SetCurrentAcquisitionProfile(string acProfileName)
		{
			// An unknown name throws ArgumentException from the parser instead of returning false.
			CurrentAcquisitionProfile = GetAcquisitionProfileFromString(acProfileName);
			return true;
		}

		/// <summary>
		/// Copies parameter values, matched by action and parameter name, into this plugin's own
		/// profiles and skips actions it does not have. It also copies the two scan counts into the
		/// fields the loop uses, without clamping them or updating the text properties. Returns
		/// true if at least one parameter was copied.
		/// </summary>
		public override bool SetAcquisitionProfiles(ActionProfiles acquisitionProfiles)
		{
			StopMeasure("");
			var hasAtLeastOne = false;
			foreach (var ac in acquisitionProfiles.acs)
			{
				if (!acProfiles.HasActionByName(ac.name)) continue;
				foreach (var param in ac.parameters)
				{
					acProfiles.GetActionByName(ac.name).GetParameterByName(param.name).SetEqualTo(param);
					hasAtLeastOne = true;
					switch (param.name)
					{
						case "Points Per Second":
							_spatialScanningPtsPerSecond = ((ActionParamInt)param).value;
							break;
						case "Points Per Packet":
							_spatialScanningPtsPerPacket = ((ActionParamInt)param).value;
							break;
					}
				}
			}
			return hasAtLeastOne;
		}

		private string GetStringForCurrentAcquisitionProfile()
		{
			switch (CurrentAcquisitionProfile)
			{
				case AcquisitionProfile.SinglePoint:    return "Single Point";
				case AcquisitionProfile.SpatialScan:    return "Spatial Scan";
				default:                                throw new ArgumentException();
			}
		}

		private static AcquisitionProfile GetAcquisitionProfileFromString(string modeName)
		{
			switch (modeName)
			{
				case "Single Point":    return AcquisitionProfile.SinglePoint;
				case "Spatial Scan":    return AcquisitionProfile.SpatialScan;
				default:                throw new ArgumentException();
			}
		}

		public override string GetProbeName() => _fakeSelectableTargets.GetLastSelectedName();
		/// <summary>
		/// Returns the selected target's planar offset as the tip radius, or 0 when nothing is
		/// selected.
		/// </summary>
		public override double GetTipRad() => _fakeSelectableTargets.GetSelected()?.planarOffset ?? 0;

		/// <summary>
		/// In scanning mode this always reports a selectable scanner with zero radius. Otherwise it
		/// reports the selected target, with its planar offset as the radius and the default
		/// reflector type instead of the target's own type. With no selection it returns false and
		/// null outputs.
		/// </summary>
		public override bool GetCurrentTarget(out double radiusMM, out string name, out bool isTargetSelectable, out TargetAttributes targAtt)
		{
			if (_parent.CurrentMeasurementMode==MeasurementMode.Scanning)
			{
				radiusMM				= 0;
				name					= "Fake Scanner";
				isTargetSelectable		= true;
				targAtt					= new TargetAttributes { targType = targetType.tt_linescanner_tscan };
				return true;
			}
			var selectedTarget = _fakeSelectableTargets.GetSelected();
			if (selectedTarget == null)
			{
				radiusMM				= 0;
				name					= null;
				isTargetSelectable		= false;
				targAtt					= null;
				return false;
			}
			radiusMM					= selectedTarget.planarOffset;
			name						= selectedTarget.name;
			isTargetSelectable			= true;
			targAtt						= new TargetAttributes { targType = targetType.tt_reflector_default };
			return true;
		}

		public override bool GetLastSelectedSelectableTarget(out double radiusMM, out string name, out TargetAttributes targAtt)
		{
			var selectedTarget = _fakeSelectableTargets.GetSelected();
			if (selectedTarget == null)
			{
				radiusMM				= 0;
				name					= null;
				targAtt					= null;
				return false;
			}
			radiusMM					= selectedTarget.planarOffset;
			name						= selectedTarget.name;
			targAtt						= new TargetAttributes { targType = targetType.tt_reflector_default };
			return true;
		}

		/// <summary>
		/// Notifies the host only when GetCurrentTarget succeeds, so with no selection outside
		/// scanning mode nothing is sent.
		/// </summary>
		internal void SwitchToCurrentProbeTip()
		{
			if (GetCurrentTarget(out var radiusMM, out var name, out var isTargetSelectable, out var targAtt))
			{
				OnTipChange(radiusMM, name, isTargetSelectable, targAtt);
			}
		}

		internal void SwitchToScanningTip()
		{
			var targAtt = new TargetAttributes { targType = targetType.tt_linescanner_tscan };
			OnTipChange(0, "Scanner", false, targAtt);
		}

		#endregion

		#region -----------------ISelectableTargets-------------------------

		public override SelectableTargets GetSelectableTargets() => _fakeSelectableTargets;

		/// <summary>
		/// Returns false without notifying when SetSelected rejects the name; otherwise it reports
		/// the newly selected target, here with that target's own type.
		/// </summary>
		public override bool SelectTarget(string name)
		{
			if (!_fakeSelectableTargets.SetSelected(name)) return false;
			var selectedTarget = _fakeSelectableTargets.GetSelected();
			OnTipChange(selectedTarget.planarOffset, selectedTarget.name, true, new TargetAttributes { targType = selectedTarget.targAtt.targType });
			return true;
		}

		private void OnTipChange(double radiusMM, string name, bool isTargetSelectable, TargetAttributes targAtt)
		{
			_hostProbingEventHandler.OnTipChange(radiusMM, name, isTargetSelectable, targAtt);
		}

		/// <summary>
		/// Bound to the probe update button. It parses BallRadius (invalid text is logged and
		/// ignored) and adds a target named ProbeName, using that radius for both offsets, only if
		/// the name is new; then it selects the target. An existing name keeps its old offsets, so
		/// the defaults "3" and "3mm Probe Ball" add a 3 mm target once, and later clicks only
		/// reselect it.
		/// </summary>
		private void UpdateProbe()
		{
			if (!double.TryParse(BallRadius, out var theNewRadius))
			{
				_logger.Debug("Unable to convert " + BallRadius + " to a Double.");
				return;
			}
			var targAtt = new TargetAttributes { targType = CurrentTargetType };
			if (!GetSelectableTargets().GetNames().Contains(ProbeName))
			{
				_fakeSelectableTargets.targets.Add(new SelectableTarget(targAtt.targType, true)
				{
					name = ProbeName, planarOffset = theNewRadius, radialOffset = theNewRadius, lastSelected = false
				});
			}
			SelectTarget(ProbeName);
		}

		#endregion

		#region ---------IProbeCapabilityWithProgrammableButtons---------

		public override bool CanAcceptMeasureStopMeasureCommands() => true;

		/// <summary>
		/// Replaces a missing set or one named "Not Set" with a simulated set, so callers never
		/// receive either.
		/// </summary>
		public override ProgrammableButtonSet GetProgrammableButtonSet()
		{
			if (ProgrammableButtonSet != null && ProgrammableButtonSet.Name == "Not Set")
			{
				ProgrammableButtonSet = null;
			}
			if (ProgrammableButtonSet == null || ProgrammableButtonSet?.Name == "Not Set")
			{
				ProgrammableButtonSet = ProgrammableButtonsHelper.GetFakeProgrammableButtonSet();
			}
			return ProgrammableButtonSet;
		}

		/// <summary>
		/// Copies the button functions into the current set, which GetProgrammableButtonSet
		/// creates; the argument object itself is not stored.
		/// </summary>
		public override bool SetProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
		{
			if (programmableButtonSet == null) return false;
			ProgrammableButtonSet.SetButtonsFunctions(programmableButtonSet);
			return true;
		}

		public override bool ProgrammableButtonsAreActive() => true;

		/// <summary>
		/// Created on the first request and kept afterwards.
		/// </summary>
		public override ProgrammableButtonSet GetProgrammableRemoteButtonSet()
		{
			if (_programmableRemoteButtonSet == null)
			{
				_programmableRemoteButtonSet = ProgrammableButtonsHelper.GetFakeProgrammableButtonSet_Remote();
			}
			return _programmableRemoteButtonSet;
		}

		public override bool SetRemoteProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
		{
			if (programmableButtonSet == null) return false;
			_programmableRemoteButtonSet.SetButtonsFunctions(programmableButtonSet);
			return true;
		}

		internal void TraceProgrammableButtons() => ProgrammableButtonSet.TraceOut();

		public override bool InstrumentActionButtonPress(InstrumentAction profile, out InstrumentAction updatedProfile)
		{
			updatedProfile = null;
			return false;
		}

		#endregion

		#region ---------------------IProbeMeasurement----------------------

		/// <summary>
		/// Returns true at once while a single point is being taken. "Single Point" measures
		/// synchronously and then shifts the driven point: rnd.Next(-1, 1) yields -1 or 0, so each
		/// axis moves by 0 or by a value in (-500, 0]. "Spatial Scan" toggles: it stops a running
		/// scan (returning false) or starts a new one. Any other name returns false.
		/// </summary>
		public override bool Measure(string acquisition)
		{
			if (_isMeasuringSinglePt) return true;
			_parent.SendHudStatusMessage(hudStatusType.ClearButtonStatus);
			switch (acquisition)
			{
				case "Single Point":    var singlePtData = SendSingleMeasurement();
										var rnd = new Random();
										var dX = (rnd.NextDouble() * rnd.Next(-1, 1) * 500.0);
										var dY = (rnd.NextDouble() * rnd.Next(-1, 1) * 500.0);
										var dZ = (rnd.NextDouble() * rnd.Next(-1, 1) * 500.0);
										_parent.Driving.OffsetLastDrivenPoint(new NVector3(dX, dY, dZ));
										_parent.SendHudStatusMessage(hudStatusType.DrivingUpdate);
										_parent.SendHudStatusMessage(hudStatusType.ButtonStatusUpdate);
										return singlePtData;
				case "Spatial Scan":    if (_isPtScanning)
										{
											return StopMeasure("");
										}
										break;
				default:				return false;
			}
			return BeginSpatialScan();
		}

		/// <summary>
		/// "Single Point" requests are ignored and return true. Otherwise a running scan is ended
		/// first, and OnPointProbingStopped is sent here only when no scan was running, since
		/// EndSpatialScan already sends it. Always returns false.
		/// </summary>
		public override bool StopMeasure(string acquisition)
		{
			if (acquisition == "Single Point") return true;
			var wasScanning = _isPtScanning;
			if (wasScanning)
			{
				EndSpatialScan();
				// Short pause after the scan has ended, before the remaining status updates go out.
				Thread.Sleep(250);
			}
			_parent.SendHudStatusMessage(hudStatusType.ButtonStatusUpdate);
			if (!wasScanning) _hostProbingEventHandler.OnPointProbingStopped();
			_parent.SendHudStatusMessage(hudStatusType.DrivingUpdate);
			return false;
		}

		/// <summary>
		/// Returns true if a scan is already running; otherwise it starts one.
		/// </summary>
		public override bool BeginMeasurementTriggerMode() => _isPtScanning || BeginSpatialScan();

		/// <summary>
		/// Returns true when there is no scan to end.
		/// </summary>
		public override bool EndMeasurementTriggerMode()
		{
			if (!_isPtScanning) return true;
			_parent.SendHudStatusMessage(hudStatusType.DrivingUpdate);
			return EndSpatialScan();
		}

		#endregion

		#region ---------------------IProbeStatus---------------------------

		public override bool QueryPosition(out InstrumentAction pos)
		{
			pos = null;
			return false;
		}
		#endregion

		#region ---------------------IHaveGraphicView-----------------------

		public override bool HasGraphicViewCameraTransform() => true;
		/// <summary>
		/// Fixed camera pose, translated 50 units along negative Z with a default rotation.
		/// </summary>
		public override NTransform GetGraphicViewCameraTransform()
		{
			var camStand = new NTransform();
			var transVec = new NVector3( 0, 0, -50);
			camStand.SetTranslation(transVec);
			var rotAgl =  new NAngleVector();
			camStand.SetRotation(rotAgl);
			return camStand;
		}

		#endregion

		#region ---------------------Single Points--------------------------

		/// <summary>
		/// Builds a standalone fake point that is not tied to the driven point. x is a fraction of
		/// an integer in 175..324, y of one in 150..299 and z of one in -20..39, so x spans [0,
		/// 324) and z can be negative. Nothing here sends the point to the host.
		/// </summary>
		internal static Measurement SendRandomUpdate()
		{
			var rnd = new Random();
			var x = rnd.NextDouble() * rnd.Next(175, 325);
			var y = rnd.NextDouble() * rnd.Next(150, 300);
			var z = rnd.NextDouble() * rnd.Next(-20,  40);
			var ptInSensor = new NVector3(x, y, z);
			var sensorToTipVec = MeasurementUtilities.GetApproachVector(ptInSensor, 4);
			var fakeMeas = new Measurement(true);
			fakeMeas.Add3dProbeMeas(ptInSensor, sensorToTipVec, DateTime.Now, rnd.Next(18, 22));
			fakeMeas.info.Add("Fake Probe Update");
			return fakeMeas;
		}

		/// <summary>
		/// Waits for the "Sample Time" value in seconds when it lies within its range, otherwise
		/// 0.001 s; for example 0.1 gives Thread.Sleep(100). It then nudges the driven point by 0
		/// or up to -0.1 per axis, measures there, and sends the started, measurement and stopped
		/// events in that order before signalling completion.
		/// </summary>
		private bool SendSingleMeasurement()
		{
			_isMeasuringSinglePt = true;
			var delay = 0.001;
			if (acProfiles.GetActionByName("Single Point").GetParameterByName("Sample Time") is IActionParamDoubleWithRange tm)
			{
				if (tm.value >= tm.MinRange && tm.value <= tm.MaxRange)
				{
					delay = tm.value;
				}
			}
			Thread.Sleep((int)(delay * 1000));
			var singlePointMeas = new Measurement(_parent.IsSimulating);
			var rnd2 = new Random();
			var dX = (rnd2.NextDouble() * rnd2.Next(-1, 1) * 0.1);
			var dY = (rnd2.NextDouble() * rnd2.Next(-1, 1) * 0.1);
			var dZ = (rnd2.NextDouble() * rnd2.Next(-1, 1) * 0.1);
			_parent.Driving.OffsetLastDrivenPoint(new NVector3(dX, dY, dZ));
			_parent.Driving.GetLastDrivenPoint(out var drivenPoint);
			var sensorToTipVec = MeasurementUtilities.GetApproachVector(drivenPoint, 4);
			var rnd = new Random();
			// The last argument is an integer from 1 to 5 divided by 1000, giving 0.001 to 0.005.
			singlePointMeas.Add3dProbeMeas(drivenPoint, sensorToTipVec, DateTime.Now, rnd.Next(18, 22), null, null, rnd.Next(1, 6) / 1000.0);
			_hostProbingEventHandler.OnPointProbingStarted();
			singlePointMeas.info.Add("Fake Probe Measurement");
			_hostProbingEventHandler.OnMeasurement(singlePointMeas);
			_hostProbingEventHandler.OnPointProbingStopped();
			_isMeasuringSinglePt = false;
			// The point is sent, so the measurement is done; the host's wait for it ends here.
			_parent.SendHudStatusMessage(hudStatusType.hudTypePiersMeasureDone);
			return true;
		}

		#endregion

		#region ------------------------Scanning----------------------------

		/// <summary>
		/// Discards any leftover points, using the lock shared with the packet sender. The host
		/// then sees probing and scan started before the loop begins. StartFakeScan returns at its
		/// first await, so this method does not block.
		/// </summary>
		public bool BeginSpatialScan()
		{
			lock (_ptScanLock)
			{
				// Only clear data here to prevent data loss in case probe update was triggered
				if (_ptScanMeas.pointData.Count > 0)
				{
					_logger.Debug("meas data count BEFORE spatial scan " + _ptScanMeas.pointData.Count + " points\n");
					_ptScanMeas.pointData.Clear();
				}
			}
			_hostProbingEventHandler.OnPointProbingStarted();
			_hostProbingEventHandler.OnPointScanStarted();
			_isPtScanning = true;
			StartFakeScan();
			return true;
		}

		/// <summary>
		/// Stops the loop and flushes the remaining points before telling the host that the scan
		/// and probing have stopped.
		/// </summary>
		public bool EndSpatialScan()
		{
			EndFakeScan();
			_logger.Debug("Send and clear...\\n");
			_hostProbingEventHandler.OnPointScanStopped();
			_parent.SendHudStatusMessage(hudStatusType.ButtonStatusUpdate);
			_hostProbingEventHandler.OnPointProbingStopped();
			return true;
		}
		
		private void EndFakeScan()
		{
			_isPtScanning = false;
			// Clearing the flag lets the scan loop exit at its next check. The remaining points
			// are then flushed here, before the stop events go out.
			loopCheck = false;
			// A loop still waiting between passes stops too, even if a new scan has set the flag again.
			scanTokenSource.Cancel();
			scanTokenSource = new CancellationTokenSource();
			lock (_ptScanLock)
			{
				if (_ptScanMeas.pointData.Count > 0)
				{
					_hostProbingEventHandler.OnMeasurement(_ptScanMeas);
					_ptScanMeas = new Measurement(_parent.IsSimulating);
				}
			}
		}
		
		/// <summary>
		/// Fire-and-forget entry point. It captures the current token, so a later EndFakeScan
		/// cancels this particular loop.
		/// </summary>
		private async void StartFakeScan()
		{
			loopCheck = true;
			if (scanTokenSource == null) return;
			await DoFakeScan(scanTokenSource.Token);
		}

		// async is definitely needed for polling loop to handle the shutdown signal
		private async Task DoFakeScan(CancellationToken ct)
		{
			await Task.Delay(10);
			while (loopCheck && !ct.IsCancellationRequested)
			{
				// Up to the configured points per second are generated per pass, followed by a
				// one second pause between passes.
				for (var i = 0; i < _spatialScanningPtsPerSecond; i++)
				{
					// prepare the numbers and put magnitude at the right place in spherical space
					var center = new NVector3(-0.78f, 0.88f, 102.22f);
					var m = 20f;
					var r1 = new Random();
					// a and b are each -1 or 1 (0 only if NextDouble returns exactly 0.5), so
					// points fall on a few fixed directions on a sphere of radius m. For example,
					// a=1 and b=-1 give (1,-1,1)/√3 × 20 ≈ (11.55, -11.55, 11.55) added to the
					// center.
					var a = Math.Sign(r1.NextDouble() - 0.5);
					var b = Math.Sign(r1.NextDouble() - 0.5);
					var onUnitSpherePoint = new NVector3(a, b, 1);
					onUnitSpherePoint.Normalize();
					var onspherePoint = center + onUnitSpherePoint * m;
					// The center-to-point offset in spherical form, sent as each point's direction
					// vector.
					var spherePoint = new NVectorSpheric(onspherePoint - center);
					
					lock (_ptScanLock)
					{
						_ptScanMeas.Add3dProbeMeas(onspherePoint, spherePoint.AsVector(), DateTime.Now, r1.Next(18, 22));
						// This needs to be locked, otherwise timing issues will result in the n points not being transmitted.
						if (_ptScanMeas.pointData.Count >= _spatialScanningPtsPerPacket)
						{
							// The send runs on the thread pool and must take the same lock, so it
							// executes only after this block releases it.
							SendPtMeltaRio();
						}
					}
					// Lets a stop request end the current pass without generating its remaining
					// points.
					if (loopCheck && !ct.IsCancellationRequested) continue;
					break;
				}
				// With the default 100 points per pass and 100 per packet, about one packet is
				// sent per pass, roughly one per second.
				await Task.Delay(1000);
			}
		}

		private async void ProcessMeltaRio()
		{
			await SendPtMeltaRio();
		}

		private async Task SendPtMeltaRio()
		{
			await Task.Run(() =>
			{
				lock (_ptScanLock)
				{
					// Does nothing when a send is queued after EndFakeScan or an earlier send has
					// already flushed the points.
					if (_ptScanMeas.pointData.Count <= 0) return;
					_hostProbingEventHandler.OnMeasurement(_ptScanMeas);
					_ptScanMeas = new Measurement(_parent.IsSimulating);
				}
				return;
			});
		}
		#endregion

		/// <summary>
		/// Maps the raw button number and hit type through the current programmable set before
		/// forwarding the event to the host.
		/// </summary>
		internal void OnButtonEvent(int buttonNum, eButtonHitType hitType)
		{
			_hostProbingEventHandler.OnButtonEvent(ProgrammableButtonSet.GetProgButtonForButtonNum(buttonNum, hitType));
		}
	}

}
