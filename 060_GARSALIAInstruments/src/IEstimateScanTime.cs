/*
 * Pairs a label with an estimated scan duration.
 */
namespace GARSALIA.Instruments;

public interface IEstimateScanTime
{
    public string Label { get; }
    public TimeSpan EstimatedScanTime { get; }
}
