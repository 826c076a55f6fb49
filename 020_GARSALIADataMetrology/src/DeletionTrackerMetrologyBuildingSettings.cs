/*
 * Extends the base deletion-tracker settings with a mode that says what happens to measurements on
 * deletion. The copy constructor and Set share a single copy path.
 */
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    public class DeletionTrackerMetrologyBuildingSettings : DeletionTrackerSettings
    {
        public enum MeasurementDeletionMode
        {
            RemoveTarget,
            SwapTargetToPoint,
            Nothing,
            SwitchToNonMeasured
        }

        public MeasurementDeletionMode measDeletionMode;

        public DeletionTrackerMetrologyBuildingSettings()
        { }

        public DeletionTrackerMetrologyBuildingSettings(DeletionTrackerMetrologyBuildingSettings source)
        {
            Set(source);
        }

        /// <summary>
        /// Copies the base fields first. It copies measDeletionMode only when the source is this
        /// subclass; from plain base settings, the current mode is kept.
        /// </summary>
        public override void Set(DeletionTrackerSettings source)
        {
            base.Set(source);
            if (source is DeletionTrackerMetrologyBuildingSettings sourceCast)
            {
                measDeletionMode = sourceCast.measDeletionMode;
            }
        }
    }
}
