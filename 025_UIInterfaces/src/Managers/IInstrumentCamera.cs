/*
 * A camera tied to an instrument that can be enabled, updated, force-updated or set idle.
 */
namespace UI.Interfaces.Managers;

public interface IInstrumentCamera
{
    bool Enabled { get; set; }
    void Update();
    void ForceUpdate();
    void SetIdle();
}
