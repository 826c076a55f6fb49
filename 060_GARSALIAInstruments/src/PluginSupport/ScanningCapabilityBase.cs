using GARSALIA.Core;

namespace GARSALIA.Instruments.PluginSupport;

/// <summary>
/// Implemented by line-scanner instruments to support laser-line scanning.
/// </summary>
public abstract class ScanningCapabilityBase
{
    /// <summary>
    /// Filter state held by subclasses; null until set, so readers must check for null.
    /// </summary>
    protected InstrumentAction? GARSALIALineScanFilter;

    /// <summary>Name of the scanning head or module.</summary>
    public abstract string GetScannerName();

    /// <summary>
    /// Returns true if this instrument has its own on/off switch for the laser scanner.
    /// </summary>
    public abstract bool InstrumentHasScannerSwitch();

    /// <summary>Returns the action containing the current scan filter parameters.</summary>
    public abstract InstrumentAction GetGARSALIAFilterParameters();

    /// <summary>
    /// Applies scan filter parameters from the supplied action.
    /// </summary>
    public abstract bool SetGARSALIAFilterParameters(InstrumentAction lineScanFilter);

    /// <summary>Defines the (HA,VA) boundaries of the scan area.</summary>
    public abstract bool SetScanRegion(InstrumentAction region);

    /// <summary>Reads the current scanner position.</summary>
    public abstract bool MeasureScannerPosition();

    /// <summary>
    /// Callers should check this before BeginScan and EndScan.
    /// </summary>
    public abstract bool CanAcceptBeginEndScanCommands();
    /// <summary>
    /// Returns false when the scan could not be started.
    /// </summary>
    public abstract bool BeginScan();
    public abstract bool EndScan();

    /// <summary>
    /// Check this before calling GetGraphicViewCameraTransform.
    /// </summary>
    public abstract bool HasGraphicViewCameraTransform();
    public abstract NTransform GetGraphicViewCameraTransform();

    /// <summary>
    /// Scanner events go to the handler registered here.
    /// </summary>
    public abstract void RegisterScannerEventHandler(IScannerEventHandler handler);
}
