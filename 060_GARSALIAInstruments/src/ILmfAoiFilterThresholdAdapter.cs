/*
 * Describes a threshold's default value and its allowed minimum and maximum.
 */
namespace GARSALIA.Instruments;

public interface ILmfAoiFilterThresholdAdapter
{
    public double DefaultValue { get; }
    public double MinValue { get; }
    public double MaxValue { get; }
}
