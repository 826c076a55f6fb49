/*
 * Simulates a tracker's driving controls. Drive-to-point, target search and face change each show
 * a busy status on the parent plugin's HUD, block the calling thread for a fixed time, then clear
 * the status. Drive and search settings live in lazily built InstrumentAction objects: the Can...
 * methods hand out a fresh action filled from them, and the Set... methods copy values onto them
 * by parameter name. A finished drive turns the simulated model toward the target, publishes a
 * synthetic probe measurement at that point and then notifies the drive handler. That handler must
 * be registered before any drive, including the one OnConnected starts.
 */
using System;
using System.Threading;

using GARSALIA.Core;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.TrackerSimulatorPlugin
{
    internal class TrackerSimulatorDriving : DrivingCapabilityBase
    {
        /// <summary>
        /// Power lock starts on; only TogglePowerLock changes it, and IsPowerLockEnabled reports
        /// it.
        /// </summary>
        private bool powerLockOn = true;
        private readonly TrackerSimulatorPlugin _parent;
        /// <summary>
        /// Set by RegisterDriveEventHandler; DriveToPoint calls it with no null check, so a drive
        /// before registration throws NullReferenceException.
        /// </summary>
        private IDrivingEventHandler _hostEventHandler;

        public TrackerSimulatorDriving(TrackerSimulatorPlugin parent)
        {
            _parent = parent;
            // Both parameter sets are built here, so the Get... methods return populated actions
            // from the start.
            CreateDriveParameters();
            CreateTargetSearchParameters();


        }


        internal void OnConnected()
        {
            // Aims the simulator at the fixed point (1000, 1100, 10) as soon as it connects; this
            // blocks for about 1.5 s and fires the completion event.
            DriveToPoint(GetDriveParameters(), new NVector3(1000, 1100, 10));
        }


        public override void RegisterDriveEventHandler(IDrivingEventHandler handler)
        {
            _hostEventHandler = handler;
        }

        public override bool IsPowerLockEnabled()
        {
            return powerLockOn;
        }

        public override bool HasVideoDrive()
        {
            return false;
        }

        public override bool PopVideoDrive()
        {
            return false;
        }



        // Drive


        private void CreateDriveParameters()
        {
            // Creation is idempotent: every accessor calls this, and only the first call builds
            // the action, so values set later through SetDriveParameters are not reset.
            if (driveToPoint != null) return;

            driveToPoint = new InstrumentAction(AcType.Drive);
            driveToPoint.name = "Fake Driving";

            // Add some parameters here
            ActionParamBool tempParam = new ActionParamBool("Find Target", true);
            // This is the only drive parameter, and it defaults to true.
            driveToPoint.parameters.Add(tempParam);

        }
        public override bool CanDriveToPoint(out InstrumentAction driveToPointParams)
        {
            CreateDriveParameters();

            // A new action is returned under the stored name, and its parameter list is filled
            // from the stored action's entries.
            driveToPointParams = new InstrumentAction(AcType.Drive);
            driveToPointParams.name = driveToPoint.name;
            foreach (IActionParameter param in driveToPoint.parameters)
            {
                driveToPointParams.parameters.Add(param);
            }
            return true;
        }

        public override bool SetDriveParameters(InstrumentAction driveToPointParameters)
        {
            CreateTargetSearchParameters();

            driveToPoint.name = driveToPointParameters.name;
            foreach (IActionParameter paramToFind in driveToPointParameters.parameters)
            {
                // Incoming parameters are matched by name and their values copied with SetEqualTo;
                // the stored list itself is never replaced.
                IActionParameter myParam = driveToPoint.GetParameterByName(paramToFind.name);

                myParam.SetEqualTo(paramToFind);
            }


            return true;
        }

        public override InstrumentAction GetDriveParameters()
        {
            // Returns the stored action itself, so changes the caller makes to it change the live
            // settings.
            CreateDriveParameters();
            //// Return all the parameters
            return driveToPoint;
        }

        /// <summary>
        /// Switches the parent's probing to single-point acquisition before driven measurements.
        /// </summary>
        public override bool PrepareForDrivenMeasurement()
        {
            // Lets have this simulator set for single point since its a tracker
            _parent.Probing.CurrentAcquisitionProfile = AcquisitionProfile.SinglePoint;


            return (true);
        }


        /// <summary>
        /// The NVector3 parameter shares the name of the drive-settings field, so inside this
        /// method driveToPoint means the target position.
        /// </summary>
        public override bool DriveToPoint(InstrumentAction driveToPointParams, NVector3 driveToPoint)
        {
            // mark the last point for our target mover
            lastDrivenPoint = currentDrivePoint;
            


            // Tell our Hud thats we're driving somewhere
            _parent.SendHudStatusMessage(hudStatusType.DRIVING_BUSY);
            // Mimics travel time; the HUD shows DRIVING_BUSY until the reset below.
            Thread.Sleep(1500);

            // set our new drive point
            lastDrivenPoint = driveToPoint;
            // Both fields now hold the target; OffsetLastDrivenPoint can later move
            // lastDrivenPoint away from currentDrivePoint.
            currentDrivePoint = driveToPoint;

            // send out our updated model
            NVectorSpheric sph = new NVectorSpheric(driveToPoint);
            // Model axes 1 and 3 get the target's spherical theta and phi minus 90; for example, a
            // phi of 90 sets axis 3 to 0.
            _parent.UpdateModel(1, sph.theta);
            _parent.UpdateModel(3, sph.phi - 90.0);

            // Create measurement and return it
            Measurement meas = new Measurement(_parent.IsSimulating);
            NVector3 faceApproach = MeasurementUtilities.GetApproachVector(lastDrivenPoint, 4);
            var rand = new Random();
            // Next's upper bound is exclusive, so the integer argument is 65 to 71 and the last
            // argument is 0.001 to 0.005 (1 to 5 divided by 1000).
            meas.Add3dProbeMeas(lastDrivenPoint, faceApproach, DateTime.Now, rand.Next(65, 72), null, null,
                rand.Next(1, 6) / 1000.0);


            // Send our meas
            _parent.SendProbeUpdate(meas);

            // Restore (our non is Busy anymore)
            _parent.SendHudStatusMessage(hudStatusType.NONE);


            // Fires after the HUD is reset to NONE, so the host sees completion with the status
            // already cleared.
            _hostEventHandler.OnDriveToPointCompleted(true);
            return true;
        }

        internal void OffsetLastDrivenPoint(NVector3 offset)
        {
            // Only the reported point shifts; currentDrivePoint keeps the commanded target.
            lastDrivenPoint += offset;
        }

        public override bool GetLastDrivenPoint(out NVector3 theLastDrivenPt)
        {
            theLastDrivenPt = lastDrivenPoint;
            // The point is output even when invalid; the return value tells the caller whether to
            // use it.
            return (lastDrivenPoint.IsValid());

        }

        public override bool AbortDriveTo()
        {
            // A drive runs to completion on the calling thread, so this reports that nothing was
            // aborted.
            return (false);
        }


        // Target Search
        private void CreateTargetSearchParameters()
        {
            // Same build-once guard as the drive settings; the search action is given no
            // parameters.
            if (targetSearch != null) return;

            targetSearch = new InstrumentAction(AcType.Search);
            targetSearch.name = "No Parameters Needed";
        }

        public override bool CanDoTargetSearch(out InstrumentAction targetSearchParams)
        {
            CreateTargetSearchParameters();

            targetSearchParams = new InstrumentAction(AcType.Search);
            targetSearchParams.name = targetSearch.name;
            foreach (IActionParameter param in targetSearch.parameters)
            {
                targetSearchParams.parameters.Add(param);
            }
            return true;
        }

        public override bool SetTargetSearchParameters(InstrumentAction targetSearchParameters)
        {
            CreateTargetSearchParameters();

            targetSearch.name = targetSearchParameters.name;
            foreach (IActionParameter paramToFind in targetSearchParameters.parameters)
            {

                IActionParameter myParam = targetSearch.GetParameterByName(paramToFind.name);

                myParam.SetEqualTo(paramToFind);
            }


            return true;
        }

        public override InstrumentAction GetTargetSearchParameters()
        {
            CreateTargetSearchParameters();

            //// Return all the parameters

            return targetSearch;
        }

        /// <summary>
        /// A search only shows SEARCH_BUSY for 1.5 s; it moves nothing and fires no event.
        /// </summary>
        public override bool DoTargetSearch(InstrumentAction targetSearchParams)
        {
            // Tell our Hud thats we're searching
            _parent.SendHudStatusMessage(hudStatusType.SEARCH_BUSY);
            Thread.Sleep(1500);

            // Restore (our non is Busy anymore)
            _parent.SendHudStatusMessage(hudStatusType.NONE);

            return true;
        }

        public override bool AbortTargetSearch()
        {
            return (true);
        }



        //Auto Lock 
        public override bool HasPowerLock(out string powerLockName)
        {
            // Reports the capability and its display name; the on/off state is held in
            // powerLockOn.
            powerLockName = "Fake Auto-Lock";
            return (true);
        }

        public override bool TogglePowerLock(bool newVal)
        {
            // Any requested state is stored and accepted.
            powerLockOn = newVal;
            return (true);
        }

        public override bool CanChangeFace(out string changeFaceName)
        {
            changeFaceName = "Change Face";
            return (true);
        }

        public override bool ChangeFace()
        {
            // Tell our Hud thats we're changing face
            _parent.SendHudStatusMessage(hudStatusType.CHANGING_FACE);
            // A face change is only a 150 ms busy pause; positions and the model are left
            // untouched.
            Thread.Sleep(150);

            // Restore (our non is Busy anymore)
            _parent.SendHudStatusMessage(hudStatusType.NONE);

            return true;
        }
       
    }
}
