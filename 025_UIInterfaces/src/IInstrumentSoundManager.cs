/*
 * Receives one void callback per instrument event: probe and scan measurements, scanner status,
 * button presses, target changes, deletions, failures, tip changes and connections. Only the scan
 * measurement, scanner status and button press callbacks carry data. The manager is disposable.
 */
using GARSALIA.Backplane;

namespace UI.Interfaces;

public interface IInstrumentSoundManager : IDisposable
{
	void OnProbeMeasurement();

	void OnScanMeasurement(double percentMaxPoints, double idealRangeFactor);

	void OnScannerStatusChanged(InstPakScanSignal.Signal signal);

	void OnInstrumentButtonPress(int function);

	void OnWentToNextTarget();

	void OnWentToPreviousTarget();

	void OnLastMeasurementDeleted();

	void OnCannotDeleteLastMeasurement();

	void OnCannotTakeMeasurement();

	void OnInstrumentTipChange();

	void OnMeasurementTargetChanged();

	void OnInstrumentConnected();

	void OnInstrumentDisconnected();

	void OnInstrumentRemovedLastProjectionPlane();
}
