/*
 * Callbacks for power-lock toggles and for the success of drive and target-search operations.
 */
namespace GARSALIA.Instruments.PluginSupport;

public interface IDrivingEventHandler
{
    void OnPowerLockToggledByInstrument(bool powerLockEnabled);
    void OnDriveToPointCompleted(bool success);
    void OnTargetSearchCompleted(bool success);
}
