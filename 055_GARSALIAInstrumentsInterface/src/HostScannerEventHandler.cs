/*
 * Translates scanner callbacks from the instrument plugin into packets on the connector's incoming
 * queue. Scan mode and scan start/stop events share one InstPakScanSignal type with different
 * signal values. Measurement-target requests build a geometry behavior before queuing. Switching
 * the scanner on also resets the scanning interface.
 */
using GARSALIA.Backplane;
using GARSALIA.Instruments.PluginSupport;

namespace GARSALIA.Instruments.Interface
{
    public class HostScannerEventHandler : IScannerEventHandler
    {
        private LiveInstrumentInterface _instInterface;

        public HostScannerEventHandler(LiveInstrumentInterface instInterface)
        {
            _instInterface = instInterface;
        }

        /// <summary>
        /// ResetScanningInterface is called before the toggle-on packet is queued, so the reset
        /// happens before that packet is enqueued.
        /// </summary>
        public void OnScannerSwitchedOn()
        {
            _instInterface.ResetScanningInterface();
            _instInterface.Connector.AddToIncomingQueue(new InstPakScanSignal() { signal = InstPakScanSignal.Signal.toggleOnScanningMode });
        }

        public void OnScannerSwitchedOff()
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakScanSignal() { signal = InstPakScanSignal.Signal.toggleOffScanningMode });
        }

        public void OnScanStarted()
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakScanSignal() { signal = InstPakScanSignal.Signal.startScan });
        }

        public void OnScanStopped()
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakScanSignal() { signal = InstPakScanSignal.Signal.stopScan });
        }

        /// <summary>
        /// Only CircleFeature and SphereFeature are handled. Any other feature type throws
        /// NotImplementedException and queues nothing.
        /// </summary>
        public void SetNewFeatureAsMeasurementTarget(ScanFeatureType featureType, bool createCloudForMeasurementTarget)
        {
            Data.Metrology.GeometryBehavior behavior;
            switch (featureType)
            {
                case ScanFeatureType.CircleFeature:
                    behavior = new Data.Metrology.CircleBehavior();
                    break;

                case ScanFeatureType.SphereFeature:
                    behavior = new Data.Metrology.SphereBehavior();
                    break;

                default:
                    throw new System.NotImplementedException("Not implemented for " + featureType.GetType().Name);
            }
            // With createCloudForMeasurementTarget true, the behavior fits to a cloud, otherwise
            // to points. The same flag also travels on the packet.
            behavior.DesiredConstructionMethod = createCloudForMeasurementTarget ? Data.Metrology.ConstructionMethod.FitToCloud : Data.Metrology.ConstructionMethod.FitToPoints;
            _instInterface.Connector.AddToIncomingQueue(new InstPakSetNewFeatureAsMeasurementTarget() { Behavior = behavior, CreateCloudForMeasurementTarget = createCloudForMeasurementTarget });
        }

        public void SetNewCloudAsMeasurementTarget()
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakSetNewCloudAsMeasurementTarget());
        }

        public void ClearMeasurementTarget()
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakClearMeasurementTarget());
        }

        /// <summary>
        /// A measurement with meshData goes out as InstPakMeshData. One without it goes out as
        /// InstPakScanMeasurement, so each measurement produces exactly one of the two.
        /// </summary>
        public void OnMeasurement(Measurement data)
        {
            if (data.meshData != null)
            {
                _instInterface.Connector.AddToIncomingQueue(new InstPakMeshData() { data = data });
            }
            else
            {
                _instInterface.Connector.AddToIncomingQueue(new InstPakScanMeasurement() { data = data });
            }
        }

        public void OnUpdate(Measurement data)
        {
            _instInterface.Connector.AddToIncomingQueue(new InstPakScanUpdate() { data = data });
        }
    }
}
