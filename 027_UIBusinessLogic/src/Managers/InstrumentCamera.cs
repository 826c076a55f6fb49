/*
 * Drives the main graphics pane's camera to follow the primary HUD instrument while it measures.
 * Update starts a one-shot 200 ms timer. Each tick calls UpdateCamera and rearms the timer while
 * it returns true. A false result, or turning Enabled off, leads to Stop, which either animates
 * back to the camera captured at Start or frames the instrument's target once more. UpdateCamera
 * picks spheres, points or view models to frame and a view direction, depending on whether the
 * instrument is scanning, idling or probing. ProposeViewpoint then moves the camera only when the
 * direction changes past a threshold or the framed items are offscreen or too small.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Instruments;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using GARSALIA.Backplane;
using UI.Interfaces.Managers;
using UI.Injection;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Instruments.PluginSupport;

namespace UI.BusinessLogic.Managers
{
    public class InstrumentCamera : IInstrumentCamera
    {
        /// <summary>
        /// Delay before each tick. The timer fires once and is rearmed only after an update
        /// finishes, so ticks never overlap even when an update runs longer than this.
        /// </summary>
        private const double CameraUpdateIntervalInMilliseconds = 200;

        /// <summary>
        /// Transition times passed to SetCameraState. The fast one is for routine follow moves; the
        /// slow one is for forced updates and for restoring the initial camera in Stop.
        /// </summary>
        private const double FastTransition = 0.5;
        private const double SlowTransition = 2.0;

        /// <summary>
        /// Angle by which BackOffFromNormal turns a head-on view about the camera up axis, so a
        /// face is seen obliquely rather than square on.
        /// </summary>
        private const double NormalViewBackoffAngle = 35;

        /// <summary>
        /// Reuses the back-off angle as the smallest change in view direction, measured against the
        /// last destination camera, that IsAngleThresholdExceeded counts as new. Smaller changes
        /// keep the previous direction.
        /// </summary>
        private const double MinAngularDeltaForUpdateInDegrees = NormalViewBackoffAngle;

        private readonly IFacade _facade;

        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// Camera captured when following starts. Stop animates back to it when there is no target,
        /// and it seeds both the up-direction guess and the camera Z axis used in
        /// AdjustViewDirectionForUpDirection.
        /// </summary>
        private CameraState _initialCameraState;
        /// <summary>
        /// Last camera state proposed to the pane, or null before the first proposal. The threshold
        /// and offscreen checks compare against it, and null makes both report that an update is
        /// needed.
        /// </summary>
        private CameraState _destinationCameraState;
        /// <summary>
        /// Set by SetIdle and cleared by Update. While it is set, a routine tick makes UpdateCamera
        /// return false, which stops following.
        /// </summary>
        private bool _isIdle;
        private Instrument _activeInstrument;
        /// <summary>
        /// Instrument model hidden while the camera follows it. SetWatchedInstrumentVm restores its
        /// visibility when it changes.
        /// </summary>
        private IInstrumentToyViewModel _watchedInstrumentVm;
        /// <summary>
        /// Instrument-to-world transform recorded at the last update that passed the movement
        /// check. Later ticks are skipped while the instrument stays within tolerance of it.
        /// </summary>
        private NScalingTransform _lastUpdatePosition;

        public InstrumentCamera(IFacade facade)
        {
            _facade = facade;
        }

        /// <summary>
        /// Backed by application settings, so the value persists. Assigning the current value does
        /// nothing, and switching off stops following at once.
        /// </summary>
        public bool Enabled
        {
            get { return OverwriteSettingsProfile<ApplicationSettings>.Instance.InstrumentCameraEnabled; }
            set
            {
                if (value == OverwriteSettingsProfile<ApplicationSettings>.Instance.InstrumentCameraEnabled) return;
                OverwriteSettingsProfile<ApplicationSettings>.Instance.InstrumentCameraEnabled = value;
                OverwriteSettingsProfile<ApplicationSettings>.Save();
                if (!value)
                    Stop();
            }
        }

        private IGraphicsPane MainPane
        {
            get { return _facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane; }
        }

        public void SetIdle()
        {
            _isIdle = true;
        }

        /// <summary>
        /// Leaves idle and starts the timer loop only when enabled and not already running. While
        /// the loop runs, a call only clears the idle flag.
        /// </summary>
        public void Update()
        {
            _isIdle = false;
            if (Enabled)
                if (_updateTimer == null)
                    Start();
        }

        /// <summary>Should only be called when not scanning.</summary>
        public void ForceUpdate()
        {
            // Runs one slow, forced update only when the follow loop is not running, and never in
            // unit tests, so it does not interleave with timer ticks.
            if (_updateTimer == null && !Globals.InUnitTest)
                UpdateCamera(true);
        }

        private void SetWatchedInstrumentVm(IInstrumentToyViewModel instVm)
        {
            // Same instance means nothing to change, so visibility flags are not touched again.
            if (instVm == _watchedInstrumentVm)
                return;

            // Only a model this class hid is made visible again; a model hidden for another reason
            // stays hidden.
            if (_watchedInstrumentVm?.VisibilityState == VisibilityState.HiddenByCamera)
                _watchedInstrumentVm.VisibilityState = VisibilityState.Visible;

            // Models of type GET are never hidden by the camera; any other visible model is marked
            // HiddenByCamera.
            if (instVm != null && instVm.VisibilityState == VisibilityState.Visible && instVm.Type != InstType.GET)
                instVm.VisibilityState = VisibilityState.HiddenByCamera;

            _watchedInstrumentVm = instVm;
        }

        private void Start()
        {
            // Without a graphics pane the loop is not started and the timer stays null, so a later
            // Update can try again.
            if (MainPane == null)
                return;

            // Clearing the destination makes the first proposal move the camera regardless of the
            // threshold and offscreen checks.
            _destinationCameraState = null;
            _initialCameraState = MainPane.GetCameraState();
            _updateTimer = new System.Timers.Timer(CameraUpdateIntervalInMilliseconds) { AutoReset = false };
            _updateTimer.Elapsed += CameraTimerTick;
            // The first update runs synchronously. A false result tears the new timer down at once
            // through Stop.
            if (UpdateCamera())
                _updateTimer?.Start();
            else
                Stop();
        }

        private void Stop()
        {
            // Nulling the timer marks the loop as stopped, which Update and ForceUpdate check.
            if (_updateTimer != null)
            {
                _updateTimer.Stop();
                _updateTimer.Dispose();
                _updateTimer = null;
            }

            // The null-conditional also yields null when no model is watched, so the camera
            // returns to the state captured at Start. A watched model that still has a target gets
            // one final framing instead.
            if (_watchedInstrumentVm?.MeasurementController.MeasurementTarget == null)
            {
                if (_initialCameraState != null)
                    MainPane.SetCameraState(_initialCameraState, SlowTransition, AnimationFunction.EaseInOutCubic);
            }
            else
                // Zoom into instrument model if instrument is watching a target
                UpdateCamera(final:true);

            // Reset so the next Start captures a fresh camera and its first update is not skipped
            // by the movement or threshold checks.
            _initialCameraState = null;
            _destinationCameraState = null;
            _lastUpdatePosition = null;
            // Also makes the followed instrument visible again if the camera hid it.
            SetWatchedInstrumentVm(null);
        }

        /// <summary>
        /// Runs on a thread-pool thread because the timer has no synchronizing object. It rearms
        /// the one-shot timer while there is something to follow.
        /// </summary>
        private void CameraTimerTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (UpdateCamera())
                _updateTimer?.Start();
            else
                Stop();
        }

        /// <summary>
        /// Returns false to end the follow loop and true to keep polling, even when the camera did
        /// not move. isForcedUpdate ignores idle, jumping and the movement check, and uses the slow
        /// transition. final comes from Stop; it also ignores idle and jumping, and leaves the
        /// probe-position sphere out of the frame.
        /// </summary>
        private bool UpdateCamera(bool isForcedUpdate = false, bool final = false)
        {
            if (!Enabled)
                return false;

            if (_isIdle && !isForcedUpdate && !final)
                return false;

            // Only the primary HUD instrument is followed. Without one, or without its live
            // instrument, the loop stops.
            var activeInstrumentVm = _facade.InstManager.PrimaryHudModel;
            var instrument = activeInstrumentVm?.LiveInstrument;
            if (instrument == null)
                return false;

            // While the instrument is jumping, routine ticks stop the loop rather than chase it.
            if (instrument.InstrumentStatusBindable.CurrentState == InstrumentState.Jumping && !isForcedUpdate && !final)
                return false;
            
            _activeInstrument = (Instrument)activeInstrumentVm.GetToy();
            var lastInstrumentXform = _activeInstrument.LastFrameUpdate;
            // Composes the instrument placement with its last frame update. A null result means no
            // pose yet, and returning true keeps polling until one arrives.
            var instrumentToWorldUnaligned = _activeInstrument.InstTrans*lastInstrumentXform;
            if (instrumentToWorldUnaligned == null)
                return true;

            // Skips the update when the pose moved less than 0.05 in translation and 0.1 in
            // rotation since the last recorded one. Forced updates always go through, and any
            // update past this point records its pose even if ProposeViewpoint later declines to
            // move.
            if (!isForcedUpdate && _lastUpdatePosition != null)
            {
                var currPosition = instrumentToWorldUnaligned.GetTranslation();
                var lastPosition = _lastUpdatePosition.GetTranslation();
                if (currPosition.IsEqualWithinTolerance(lastPosition, tolerance: 0.05) &&
                    instrumentToWorldUnaligned.GetRotation().IsEqualWithinTolerance(_lastUpdatePosition.GetRotation(), tolerance: 0.1))
                    return true;
            }
            _lastUpdatePosition = instrumentToWorldUnaligned;

            var spheres = new List<Sphere>();
            var desiredViewDirection = NVector3.Invalid;
            var measuredTarget = (Toy)activeInstrumentVm.MeasurementController.MeasurementTarget;
            List<object> viewModels = null;

            // A forced update while scanning falls through to the probing branches below.
            if (instrument.MeasureMode == InstrumentMeasurementType.Scanning && !isForcedUpdate)
            {
                // If scanning, aim at freshly scanned points
                var cameraToInstrument = instrument.ScanningCameraTransform;
                // The view direction is the instrument's Z axis rotated by the scanning camera
                // transform.
                desiredViewDirection = cameraToInstrument.MultiplyRot(instrumentToWorldUnaligned.GetZAxis()).Normalize();

                viewModels = new List<object>();
                if (final)
                {
                    // Display points measured with the instrument
                    var measurementTarget = measuredTarget as IMeasurementTarget;
                    if (measurementTarget != null)
                    {
                        // A CloudWithInputs target is framed as a whole. Otherwise only the
                        // visible clouds among its measured toys are framed.
                        if (measuredTarget is CloudWithInputs)
                            viewModels.Add(_facade.ViewModelManager.ViewModelForToy(measuredTarget));
                        else
                            viewModels.AddRange(measurementTarget.GetMeasuredToys().OfType<Cloud>()
                                .Select(_facade.ViewModelManager.ViewModelForToy).Where(vm=>vm != null && vm.VisibilityState == VisibilityState.Visible));
                    }
                }
                else
                {
                    // Display points just measured with this spritz
                    var scanPoints = _activeInstrument.LastScanChunk?.Points;
                    // A chunk of fewer than two points gives nothing to frame. Otherwise only its
                    // first and last points, moved by InstTrans, bound the view.
                    if (scanPoints != null && scanPoints.Count > 1)
                    {
                        var start = _activeInstrument.InstTrans*scanPoints.First();
                        var end = _activeInstrument.InstTrans*scanPoints.Last();
                        spheres.Add(new Sphere(start, NominalRasterDistance: 3));
                        spheres.Add(new Sphere(end, NominalRasterDistance: 3));
                    }
                }

                // With nothing to frame the camera is left alone, but returning true keeps the
                // scanning loop alive.
                if (spheres.Any() || viewModels.Any())
                {
                    // zoom out a little so you can see the surroundings a tiny bit
                    ProposeViewpoint(windowPadding: .3, minSize: .4, isForcedUpdate: false,
                        activeInstrumentVm: activeInstrumentVm, desiredViewDirection: desiredViewDirection,
                        viewModels: viewModels, spheres: spheres);
                }
                return true;
            }

            if (measuredTarget == null)
            {
                // A forced update with no target has nothing to show.
                if (isForcedUpdate)
                    return false;

                // Idling
                var cameraToInstrument = instrument.ProbingCameraTransform;
                // A probing camera transform plus a valid probing direction gives the view from
                // the instrument Z axis. Otherwise the camera keeps looking along its current X
                // axis.
                if (cameraToInstrument != null)
                {
                    var probeDir = _activeInstrument.LastPositionUpdate.GetProbingDirection();
                    if (probeDir.IsValid())
                    {
                        desiredViewDirection = cameraToInstrument.MultiplyRot(instrumentToWorldUnaligned.GetZAxis()).Normalize();
                    }
                    else
                    {
                        // Keep the camera in the same directin its currently facing
                        desiredViewDirection = MainPane.GetCameraState().GetCameraTransform().GetXAxis();
                    }
                }
                else
                {
                    // Keep the camera in the same directin its currently facing
                    desiredViewDirection = MainPane.GetCameraState().GetCameraTransform().GetXAxis();
                }

                // back off camera so you can see what's going on
                var idleSphere = new Sphere(instrumentToWorldUnaligned.GetTranslation(), NominalRasterDistance:1);
                // Wide padding of .8 around a single sphere at the instrument position keeps the
                // surroundings in view while idling.
                ProposeViewpoint(windowPadding: .8, minSize:.1, isForcedUpdate: false, 
                    activeInstrumentVm: activeInstrumentVm, desiredViewDirection: desiredViewDirection, 
                    viewModels: null, spheres: idleSphere.YieldList(), pts: null);
                return true;
            }

            // An InputBucket stands for its parent, which is then tested as a construction.
            if (measuredTarget is InputBucket)
                measuredTarget = (Toy)((InputBucket)measuredTarget).GetParent();

            List<NVector3> points = null;
            var targetToy = measuredTarget as Construction;
            if (targetToy == null)
            {
                // Camera probing - target is a single spit element

                var cameraToInstrument = instrument.ProbingCameraTransform;
                // Same direction choice as in the idle branch.
                if (cameraToInstrument != null)
                {
                    var probeDir = _activeInstrument.LastPositionUpdate.GetProbingDirection();
                    if (probeDir.IsValid())
                    {
                        desiredViewDirection = cameraToInstrument.MultiplyRot(instrumentToWorldUnaligned.GetZAxis()).Normalize();
                    }
                    else
                    {
                        // Keep the camera in the same directin its currently facing
                        desiredViewDirection = MainPane.GetCameraState().GetCameraTransform().GetXAxis();
                    }
                }
                else
                {
                    // Keep the camera in the same directin its currently facing
                    desiredViewDirection = MainPane.GetCameraState().GetCameraTransform().GetXAxis();
                }

                // The target's child toys and drill containers supply point positions and cloud
                // view models to frame.
                var container = measuredTarget.GetChildToysAndDrillContainers();
                points = container.OfType<PointToy>().Select(t => t.GetPosition()).ToList();
                viewModels = new List<object>(container.OfType<Cloud>().Select(_facade.ViewModelManager.ViewModelForToy));

                // spheres is still empty here, so a forced update returns false only when there
                // are no points and no clouds.
                if (isForcedUpdate && !spheres.Any() && !viewModels.Any() && !points.Any())
                    return false;
                
                // Routine updates add a sphere at the instrument position so the next probe
                // location stays in view; a final update frames only the measured content.
                if (!final)
                {
                    var nextProbe = new Sphere(instrumentToWorldUnaligned.GetTranslation(), NominalRasterDistance:3);
                    spheres.Add(nextProbe);
                }
                    
                // back off camera (using limited windowPadding) so you can see where you're going, or are going to be shown something
                ProposeViewpoint(windowPadding: .1, minSize: .4, isForcedUpdate: isForcedUpdate,
                    activeInstrumentVm: activeInstrumentVm, desiredViewDirection: desiredViewDirection,
                    viewModels: viewModels, spheres: spheres, pts: points);
                return true;
            }

            bool targetToyIsValid = true;
            // Prefers the nominal or computed nominal geometry. If that is missing or invalid, it
            // falls back to the physical toy, and drops that too when invalid, leaving
            // actualTarget null.
            var actualTarget = targetToy.GetNominalOrComputedNominal();
            if (actualTarget == null || !actualTarget.Valid)
            {
                targetToyIsValid = false;
                actualTarget = targetToy.GetActualPhysicalToy();
                if (actualTarget != null && !actualTarget.Valid)
                    actualTarget = null;
            }

            // Camera probing (target is nominal geometry)

            PointToy point = actualTarget as PointToy;
            // A point target is framed by a small sphere. A valid normal makes the view look
            // against it, turned aside by BackOffFromNormal.
            if (point != null)
            {
                spheres.Add(new Sphere(point.GetPosition(), NominalRasterDistance:1));
                var normal = point.Normal;
                if (normal.IsValid())
                    desiredViewDirection = BackOffFromNormal(normal.Reverse(), isForcedUpdate);
            }
            else
            {
                var vm = _facade.ViewModelManager.ViewModelForToy(actualTarget);
                // Without a view model for the target, its measured points are framed instead.
                if (vm == null)
                    points = targetToy.GetMeasuredToys().OfType<PointToy>().Select(pt => pt.GetPosition()).ToList();
                else
                    viewModels = new List<object> {vm};
            }

            // On routine updates the instrument position joins the frame only when the nominal is
            // unusable or the instrument has been aligned.
            if (!isForcedUpdate && !final && (!targetToyIsValid || _activeInstrument.HasBeenAligned))
                spheres.Add(new Sphere(instrumentToWorldUnaligned.GetTranslation(), NominalRasterDistance:1));

            // Nothing to frame keeps the loop alive without moving the camera.
            if (!spheres.Any() && viewModels == null)
                return true;

            var directional = actualTarget as IDirection;
            // Directional targets other than points and lines are viewed against their direction
            // and backed off like a point normal.
            if (directional != null && !(actualTarget is PointToy) && !(actualTarget is LineToy))
            {
                var dir = directional.GetDirection();
                desiredViewDirection = dir.Reverse();
                desiredViewDirection = BackOffFromNormal(desiredViewDirection, isForcedUpdate);
            }

            // Falls back to the current camera X axis when no direction was found.
            if (!desiredViewDirection.IsValid())
                desiredViewDirection = MainPane.GetCameraState().GetCameraTransform().GetXAxis();

            // back off camera (using limited windowPadding) so you can see where you're going, or are going to be shown something
            ProposeViewpoint(windowPadding: .8, minSize: .1, isForcedUpdate: isForcedUpdate,
                activeInstrumentVm: activeInstrumentVm, desiredViewDirection: desiredViewDirection, viewModels: viewModels,
                spheres: spheres, pts: points);
            return true;
        }

        /// <summary>
        /// Moves the camera only when the update is forced, the direction changed beyond the
        /// threshold, or something to frame is offscreen or too small. The autoscaled camera fits
        /// the view models, spheres and points with windowPadding. Forced updates animate slowly
        /// and do not hide the instrument model.
        /// </summary>
        private void ProposeViewpoint(double windowPadding, double minSize, bool isForcedUpdate, 
            IInstrumentToyViewModel activeInstrumentVm, NVector3 desiredViewDirection = new NVector3(), 
            List<object> viewModels = null, List<Sphere> spheres = null, List<NVector3> pts = null)
        {
            // Within the threshold, the out parameter swaps in the last destination's direction,
            // so a refit for offscreen content keeps the old orientation.
            var thresholdExceeded = IsAngleThresholdExceeded(desiredViewDirection, out desiredViewDirection);
            if (!isForcedUpdate && !thresholdExceeded && !IsAnythingOffscreenOrTooSmall(minSize, viewModels, spheres, pts))
                return;
            // The up guess uses the up vector captured at Start when there is one.
            var worldUp = CameraHelper.GetBestGuessForWorldUpDirection(_facade, _initialCameraState?.UpVector ?? NVector3.Invalid, _activeInstrument);
            AdjustViewDirectionForUpDirection(ref desiredViewDirection, worldUp);
            var cameraState = MainPane.GetAutoscaledCamera(desiredViewDirection, worldUp, viewModels, spheres, pts, windowPadding);
            var transitionTime = isForcedUpdate ? SlowTransition : FastTransition;
            MainPane.SetCameraState(cameraState, transitionTime, AnimationFunction.EaseInCubic);
            // Recorded so later proposals compare against where the camera is heading, not against
            // its mid-animation state.
            _destinationCameraState = cameraState;
            if (!isForcedUpdate)
                SetWatchedInstrumentVm(activeInstrumentVm);
        }

        /// <summary>
        /// With no previous destination, any direction counts as a change. Example: a desired
        /// direction 40 degrees from the destination's X axis exceeds 35 and is kept. At 20 degrees
        /// the method returns false and hands back the destination's X axis.
        /// </summary>
        private bool IsAngleThresholdExceeded(NVector3 desiredViewDirection, out NVector3 newDirection)
        {
            newDirection = desiredViewDirection;
            if (_destinationCameraState == null)
                return true;

            // Would the new camera match or exceed the set criteria compared with the current?
            var cameraDir = _destinationCameraState.GetCameraTransform().GetXAxis();
            if (desiredViewDirection.AngleBetween(cameraDir) > MinAngularDeltaForUpdateInDegrees)
                return true;

            // Maintain the same orientation as before.
            newDirection = cameraDir;
            return false;
        }

        private bool IsAnythingOffscreenOrTooSmall(double minSize, List<object> vms, List<Sphere> spheres, List<NVector3> pts)
        {
            if (_destinationCameraState == null)
                return true;

            // Compute the extents of the view we're going to look at, see if the update is actually warrented
            var bounds = MainPane.ComputeExtent(vms, spheres, pts, _destinationCameraState);
            if (bounds == null)
                return true;
            // Touching an edge exactly at ±1 already counts as offscreen.
            var b = bounds.Value;

            // Is anything offscreen, are we seeing anything?
            if (b.Left <= -1 || b.Right >= 1 || b.Bottom <= -1 || b.Top >= 1)
                return true;

            // Example: Left -0.2, Right 0.4, Bottom -0.1 and Top 0.1 give width 0.3 and height
            // 0.1. With minSize .4 both are smaller, so the camera refits; with minSize .1 the
            // width passes and no update is needed.
            var width = (b.Right - b.Left) / 2; // The edges -1 and 1 are 2x the view width
            var height = (b.Top - b.Bottom) / 2;

            // Is the view too small?
            if (width < minSize && height < minSize)
                return true;

            return false;
        }

        /// <summary>
        /// Turns the desired direction 35 degrees either way about the current camera up axis and
        /// returns whichever option is closer to the current view, so the camera swings the shorter
        /// way. A direction nearly parallel to up (below 0.025) gains nothing from that turn, so it
        /// is returned only normalized.
        /// </summary>
        private NVector3 BackOffFromNormal(NVector3 desiredView, bool isForcedUpdate)
        {
            var currentView = MainPane.GetCameraState().GetCameraTransform().GetXAxis();
            var up = MainPane.GetCameraState().GetCameraTransform().GetZAxis();
            var angle = desiredView.AngleBetweenIgnoreSign(up);
            if (angle < 0.025)
                return desiredView.Normalize();

            var transform = new NTransform();

            // Back off the desired direction up and down so you don't see such a "square" view, 
            // but allow some flexibility
            transform.SetRotation(up, NormalViewBackoffAngle);
            var option1 = transform.MultiplyRot(desiredView);
            transform.SetRotation(up, -NormalViewBackoffAngle);
            var option2 = transform.MultiplyRot(desiredView);

            var diff1 = currentView.AngleBetweenIgnoreSign(option1);
            var diff2 = currentView.AngleBetweenIgnoreSign(option2);

            return (diff1 < diff2) ? option1.Normalize() : option2.Normalize();
        }

        private void AdjustViewDirectionForUpDirection(ref NVector3 desiredViewDirection, NVector3 upDirection)
        {
            // Only view directions within 0.05 of the up direction are changed. They are nudged by
            // 0.5 about an axis perpendicular to both them and the camera Z axis, so the
            // autoscaled camera is not built looking straight along up.
            if (desiredViewDirection.AngleBetweenIgnoreSign(upDirection) > 0.05)
                return;
        
            // Move view slightly if viewDirection and the up direction are close enough that
            // viewDirection is within the fudge area created by looking at an axis directly,
            // the fudge area being the distance the view direction has to move before the camera
            // has to flip to put the new view direction above the old one.
            var cameraZ = (_initialCameraState ?? MainPane.GetCameraState()).GetCameraTransform().GetZAxis();
            // A random vector replaces cameraZ while it is nearly parallel to the view direction,
            // since their cross product would give no usable rotation axis.
            while (cameraZ.AngleBetweenIgnoreSign(desiredViewDirection) < 0.05)
                cameraZ = NVector3.MakeRandom().Normalize(); // Make sure we don't pick a cameraZ that's equal to viewDirection

            var correctionAxis = desiredViewDirection.Cross(cameraZ).Normalize();
            var correctionRot = new NTransform();
            correctionRot.SetRotation(correctionAxis, 0.5);

            desiredViewDirection = correctionRot.MultiplyRot(desiredViewDirection).Normalize();
        }
    }

}
