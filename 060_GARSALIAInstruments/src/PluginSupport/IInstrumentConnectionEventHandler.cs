using System.ServiceModel;

namespace GARSALIA.Instruments.PluginSupport;

/// <summary>
/// Core instrument events that every instrument can fire.
/// The controller implements this interface
/// and receives notifications as the instrument sends them.
/// Probe-specific events (button, tip change, measure profile) are on IProbeEventHandler.
/// </summary>
public interface IInstrumentConnectionEventHandler
{
    /// <summary>
    /// Carries status changes for every instrument type, not only probes.
    /// </summary>
    void OnStatusChangedHandler(StatusChangedEventArgs args);
    void OnPowerSourceInfo(PowerSource ps);
    void OnConnectionAttributesChanged(ConnectionAttributes attributes);
    /// <summary>
    /// The instrument supplies the label for the OK button, so the caller must not assume fixed
    /// text.
    /// </summary>
    void OnPopUIwithOkButton(InstrumentAction contents, string okButtonLabel);
    void OnGetInstrumentToWorld();
    void OnGetInstrumentToWorking();
    void OnUpdate(Measurement data);
    /// <summary>
    /// The file type tells the handler how to read the file at filePath; Invalid means no usable
    /// kind.
    /// </summary>
    void OnMeasFile(string filePath, MeasuredFileType fileType);
    void OnNextFeature();
    /// <summary>
    /// Raised when the instrument's transform offset changes; contents carry the new values.
    /// </summary>
    void OnTransformOffsetChanged(InstrumentAction contents);
}
