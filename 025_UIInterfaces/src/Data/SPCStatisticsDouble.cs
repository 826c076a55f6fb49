using GARSALIA.Core;

namespace UI.Interfaces.Data;

/// <summary>
/// Statistics of one criterion over the SPC samples, with the specification limits they are judged against.
/// </summary>
public class SPCStatisticsDouble : StatisticsDouble
{
    public double Lsl { get; }
    public double Usl { get; }

    /// <summary>
    /// The middle value of the measured samples (NaN values skipped); NaN with none.
    /// </summary>
    public double Median { get; }

    /// <summary>
    /// Process capability: the tolerance band over six standard deviations; NaN when a limit is not set.
    /// </summary>
    public double Cp => (Usl - Lsl) / (6 * StdDev);

    /// <summary>
    /// Process capability index: the distance from the mean to the nearer set limit over three standard deviations.
    /// </summary>
    public double Cpk
    {
        get
        {
            double upper = (Usl - Avg) / (3 * StdDev);
            double lower = (Avg - Lsl) / (3 * StdDev);
            return double.IsNaN(upper) ? lower : double.IsNaN(lower) ? upper : Math.Min(upper, lower);
        }
    }

    public SPCStatisticsDouble(IEnumerable<double> values, double lsl, double usl) : base(values)
    {
        Lsl = lsl;
        Usl = usl;
        var sorted = (values ?? Enumerable.Empty<double>()).Where(v => !double.IsNaN(v)).OrderBy(v => v).ToList();
        Median = sorted.Count == 0 ? double.NaN
            : sorted.Count % 2 == 1 ? sorted[sorted.Count / 2]
            : (sorted[sorted.Count / 2 - 1] + sorted[sorted.Count / 2]) / 2;
    }
}
