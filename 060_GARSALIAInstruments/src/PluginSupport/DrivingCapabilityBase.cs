/*
 * Abstract contract a plugin fills in to let the host steer an instrument. It covers driving to a
 * point, target search, power lock, face change and video drive, and most of these come with Can,
 * Get or Set methods for their InstrumentAction parameters. Subclasses share the last and current
 * drive points and the two stored action fields.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport
{
    public abstract class DrivingCapabilityBase
    {
        /// <summary>
        /// Both points start as NVector3.Invalid until a subclass assigns them.
        /// </summary>
        protected NVector3 lastDrivenPoint = NVector3.Invalid;
        protected NVector3 currentDrivePoint = NVector3.Invalid;
        protected InstrumentAction targetSearch;
        protected InstrumentAction driveToPoint;

        public abstract void RegisterDriveEventHandler(IDrivingEventHandler handler);
        public abstract bool IsPowerLockEnabled();

        public abstract bool HasVideoDrive();
        public abstract bool PopVideoDrive();

        public abstract bool CanDriveToPoint(out InstrumentAction driveToPointParams);
        public abstract bool PrepareForDrivenMeasurement();
        public abstract InstrumentAction GetDriveParameters();
        public abstract bool SetDriveParameters(InstrumentAction driveToPointParameters);

        public abstract bool DriveToPoint(InstrumentAction driveToPointParams, NVector3 driveToPoint);
        /// <summary>
        /// The point is returned through the out argument, alongside the boolean result.
        /// </summary>
        public abstract bool GetLastDrivenPoint(out NVector3 _lastDrivenPt);
        public abstract bool AbortDriveTo();

        public abstract bool CanDoTargetSearch(out InstrumentAction targetSearchParams);
        public abstract InstrumentAction GetTargetSearchParameters();
        public abstract bool SetTargetSearchParameters(InstrumentAction targetSearchParameters);

        public abstract bool DoTargetSearch(InstrumentAction targetSearchParams);
        public abstract bool AbortTargetSearch();
        public abstract bool HasPowerLock(out string powerLockName);
        public abstract bool TogglePowerLock(bool powerLockOn);
        public abstract bool CanChangeFace(out string changeFaceName);
        public abstract bool ChangeFace();
    }
}
