/*
 * Function guard settings: a toggle to hide toy lock controls, copying from other settings, and
 * initialization.
 */
namespace UI.Interfaces.Data;


public interface IFunctionGuardSettings {
    bool HideToyLockControls { get; set; }
    void Apply(IFunctionGuardSettings settings);
    void InitializeSettings();
}
