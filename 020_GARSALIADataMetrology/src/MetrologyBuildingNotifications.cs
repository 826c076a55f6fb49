/*
 * Notification payloads describing building changes: an instrument's measurement target update, a
 * target's observation being replaced, and a nominal cubby auto-extracted for a geometry
 * construction. Each type only stores the values passed to its constructor and exposes them as
 * read-only properties.
 */
using GARSALIA.CADAlignment;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Data.Metrology
{
    public class MeasurementTargetUpdated : BuildingNotification
    {
        public IMeasurementTarget MeasurementTarget { get; }
        public Instrument Instrument { get; }
        public MeasurementTargetUpdated(Instrument instrument, IMeasurementTarget measurementTarget)
        {
            Instrument = instrument;
            MeasurementTarget = measurementTarget;
        }
    }

    public class MetrologyBuildingTargetObservationReplaced : BuildingNotification
    {
        public TargetToy Target { get; }
        public Observation OldObservation { get; }
        public Observation NewObservation { get; }
        
        /// <summary>
        /// Both the old and the new observation are kept, so a handler can undo or compare the
        /// replacement.
        /// </summary>
        public MetrologyBuildingTargetObservationReplaced(TargetToy target, Observation oldOb, Observation newOb)
        {
            Target = target;
            OldObservation = oldOb;
            NewObservation = newOb;
        }
    }

    public class MetrologyBuildingGeometryConstructionNominalAutoExtracted : BuildingNotification
    {
        public Cubby NewNominalCubby { get; }

        /// <summary>
        /// The cubby passed in is the newly extracted nominal, stored as given.
        /// </summary>
        public MetrologyBuildingGeometryConstructionNominalAutoExtracted(Cubby nomCubby)
        {
            NewNominalCubby = nomCubby;
        }
    }

}
