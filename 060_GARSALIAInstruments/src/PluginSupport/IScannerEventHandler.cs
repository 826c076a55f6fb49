/*
 * Callbacks a scanner plugin invokes on the host for power state, scan start and stop, and
 * measurement data.
 */
using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport
{
    public interface IScannerEventHandler
    {
        void OnScannerSwitchedOn();
        void OnScannerSwitchedOff();
        void OnScanStarted();
        void OnScanStopped();
        void OnMeasurement(Measurement data);
        void OnUpdate(Measurement data);
        /// <summary>
        /// These three target methods have empty default bodies, so implementers may leave them
        /// out.
        /// </summary>
        void SetNewFeatureAsMeasurementTarget(ScanFeatureType featureType, bool createCloudForMeasurementTarget) {}
        void SetNewCloudAsMeasurementTarget() {}
        void ClearMeasurementTarget() {}
    }
}
