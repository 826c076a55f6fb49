namespace GARSALIA.Instruments.PluginSupport;

/// <summary>
/// Probe-specific events fired by instruments that support a physical probe.
/// Includes button presses, tip changes, and measurement-profile changes.
/// Core instrument events live on IInstrumentConnectionEventHandler.
/// </summary>
public interface IProbeEventHandler
{
    /// <summary>
    /// Fired when a physical probe button is pressed; the button identifies which one.
    /// </summary>
    void OnButtonEvent(ProgrammableButton button);
    void OnMeasurement(Measurement data);
    /// <summary>
    /// The radius is in millimetres, as the parameter name says.
    /// </summary>
    void OnTipChange(double radiusMM, string name, bool isTargetSelectable, TargetAttributes targAtt);
    void OnMeasureProfileChange(string name);
    /// <summary>
    /// Scan start and stop are separate calls, so a handler should expect them as a pair.
    /// </summary>
    void OnPointScanStarted();
    void OnPointScanStopped();
    /// <summary>
    /// Probing start and stop are distinct from scan start and stop.
    /// </summary>
    void OnPointProbingStarted();
    void OnPointProbingStopped();
}
