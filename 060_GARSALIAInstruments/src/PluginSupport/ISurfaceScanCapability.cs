namespace GARSALIA.Instruments.PluginSupport;

/// <summary>
/// Implemented by instruments that support surface scanning with measurement profiles.
/// </summary>
public interface ISurfaceScanCapability
{
    /// <summary>
    /// Starts a scan with the named profile and returns false on failure.
    /// </summary>
    bool MeasureScanProfile(string lmfProfileName);
    (bool isEstimatingScanTime, bool isPerformingScan, bool isAborting) GetScanState();
    /// <summary>
    /// Pulls the current profile from the controller so local state matches it.
    /// </summary>
    void SyncProfileFromController();
}
