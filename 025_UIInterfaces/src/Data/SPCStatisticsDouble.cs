using GARSALIA.Core;

namespace UI.Interfaces.Data;

/// <summary>
/// Statistics of one criterion over the SPC samples, with the specification limits they are judged against.
/// </summary>
public class SPCStatisticsDouble : StatisticsDouble
{
    public double Lsl { get; }
    public double Usl { get; }

    public SPCStatisticsDouble(IEnumerable<double> values, double lsl, double usl) : base(values)
    {
        Lsl = lsl;
        Usl = usl;
    }
}
