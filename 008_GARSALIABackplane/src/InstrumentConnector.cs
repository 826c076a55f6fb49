/*
 * Links one instrument to the backplane through two packet queues. The incoming queue is built in
 * the constructor around BackPlane.InstDataInHandler, and the outgoing queue is assigned from
 * outside. The connector also keeps the newest streamed measurement for resending as a
 * measurement. It converts instrument units to the building's units through BackPlane.bld, and it
 * holds the IMeasurementPlacement used for point placement.
 */
using System;
using System.Threading;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using System.Collections.Generic;

namespace GARSALIA.Backplane
{
    public class InstrumentConnector
    {
        public NQueueAdvanced<InstPak> InstDataQueueIn
        {
            get;
        }
        /// <summary>
        /// Null until assigned; AddToOutgoingQueue needs it set, while ShutDown tolerates null.
        /// </summary>
        public NQueueAdvanced<InstPak> InstrumentChangeQueueOut
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to a stub whose notifications do nothing and whose placement queries succeed
        /// with a null parent.
        /// </summary>
        public IMeasurementPlacement MeasurementPlacement { get; set; } = new MeasurementPlacementTestDouble();
        public UnitsProfile Units = new UnitsProfile();

        public Boolean AllowLastUpdateAsMeasurement { get; set; } = true;
        public Boolean AllowUpdatesLatch { get; set; } = true;
        /// <summary>
        /// Recomputed on every read from Units and the building's units, so a change to either
        /// applies at once; BackPlane.bld must be non-null when read.
        /// </summary>
        public double InstrumentToBuildingLengthUnits
        {
            get
            {
                return UnitOfLength.GetConversionFactor(Units, BackPlane.bld.Converter.BuildingUnits);
            }
        }
        public double InstrumentToBuildingPressureUnits
        {
            get
            {
                return UnitOfPressure.GetConversionFactor(Units, BackPlane.bld.Converter.BuildingUnits);
            }
        }

        /// <summary>
        /// Goes through Convert rather than a factor because temperature scales also differ by an
        /// offset: 0 °C is 32 °F.
        /// </summary>
        public double ConvertToBuildingTemperature(double instTempVal)
        {
            return UnitOfTemperature.Convert(instTempVal, Units.TemperatureUnits, BackPlane.bld.Converter.BuildingUnits.TemperatureUnits);
        }
        public ScanPassToy DestinationScanPass
        {
            get;
            set;
        }
        private Measurement lastUpdatesMeasurement=null;
        public CloudWithInputs DestinationCloud { get; set; }
        public Instrument BuildingInstrument { get; set; }
        public Backplane BackPlane { get; }
        public Measurement LastUpdatesMeasurement
        {
            get => lastUpdatesMeasurement;
            // Interlocked.Exchange publishes the new reference with a full memory barrier, so
            // other threads see it promptly; the getter reads the field plainly.
            set { Interlocked.Exchange(ref lastUpdatesMeasurement, value); }

        }
        /// <summary>
        /// Returns false if sending is disallowed or no update has arrived. Otherwise it clears the
        /// allow flag, so later calls return false until it is set true again. It then enqueues the
        /// measurement followed by its latch packet.
        /// </summary>
        public Boolean SendLastUpdateAsMeasurement()
        {
            if (AllowLastUpdateAsMeasurement == false)
                return false;
            if (LastUpdatesMeasurement == null)
                return false;
            AllowLastUpdateAsMeasurement = false;

            AddToIncomingQueue(new InstPakProbeMeasurement { data = LastUpdatesMeasurement });
            AddToIncomingQueue(new InstPakProbeMeasurementAsUpdateLatch());
            return true;
        }
        public Boolean OnProbeUpdateProcessingCompleted()
        {
            AddToIncomingQueue(new InstPakProbeUpdateLatch());

            return true;
        }
        public void AddToIncomingQueue(InstPak pak)
        {
            // Stamps this connector on the packet in place, replacing any earlier value, so the
            // handler can tell its source.
            pak.Connector = this;
            InstDataQueueIn.Enqueue(pak);
        }
        public void AddToOutgoingQueue(InstPak instPak)
        {
            instPak.Connector = this;
            InstrumentChangeQueueOut.Enqueue(instPak);
        }
        public InstrumentConnector(Backplane backplane)
        {
            BackPlane = backplane;
            HashSet<Type> TypesThatHoldLatestOnly = new HashSet<Type>
            {
                typeof(InstPakProbeUpdate),          // intra-measurement streaming updates
                typeof(InstPakScanUpdate),
                typeof(InstPakModelUpdate),
                typeof(InstPakMeasurementTargetChanged),
                typeof(InstPakPointCountChanged)
            };

            // The incoming queue exists from construction and feeds BackPlane.InstDataInHandler,
            // so the backplane passed in must not be null.
            InstDataQueueIn = new NQueueAdvanced<InstPak>(BackPlane.InstDataInHandler, "Inst Data IN", TypesThatHoldLatestOnly, allowDuplicatesOfHighestPriorityType: false);
        }
        public bool ScanningInProcess { get; set; }
        /// <summary>
        /// Disposes the incoming queue always, and the outgoing one only if it was assigned.
        /// </summary>
        public void ShutDown()
        {
            InstDataQueueIn.Dispose();
            InstrumentChangeQueueOut?.Dispose();
        }
    }

    /// <summary>
    /// The connector's MeasurementPlacement holds an implementation, and
    /// MeasurementPlacementTestDouble is its default.
    /// </summary>
    public interface IMeasurementPlacement
    {
        Boolean GetMeasuredPointPlacement(ObservationXyz observation, out Toy parent, out String name);
        void OnPointsTriggered(List<PointToy> triggeredPoints);               //Called by the drive event to signal the current/latest observation as valid
        void OnObservationReplaced(TargetToy tgt, Observation oldOb, Observation newOb);

        TargetOffsets GetMeasuredPointTargetOffsets();
        void OnBeginProbeScan();
        void OnEndProbeScan();
        void OnMeasuredPointPlaced(TargetToy newPoint, bool wasReplacement);
        void OnProbedCloudPointPlaced(int pointsAdded);
        void OnScanPassPlaced(ScanPassToy scanPassToy);
        Boolean GetScanPassPlacement(out Toy parent);
        IMeasurementTarget MeasurementTarget { get; }
        void SetNewFeatureAsMeasurementTarget(GeometryBehavior behavior, bool createCloudForMeasurementTarget);
        void SetNewCloudAsMeasurementTarget();
        void ClearMeasurementTarget();
    }
}
