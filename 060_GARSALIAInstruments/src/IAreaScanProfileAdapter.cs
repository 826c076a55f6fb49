namespace GARSALIA.Instruments;

// An Area scan profile is one of the pre-defined setups that an area scanner knows natively.
// Each profile can have a different estimated time, thus we need to estimate the time again. for each one.
public interface IAreaScanProfileAdapter : IEstimateScanTime
{
    /// <summary>
    /// Each profile carries its own filter threshold limits and its own time estimate.
    /// </summary>
    public ILmfAoiFilterThresholdAdapter FilterThreshold { get; }
}
