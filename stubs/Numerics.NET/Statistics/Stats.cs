// Stand-in for Numerics.NET.Statistics.Stats (Extreme Optimization) on MathNet.Numerics.
namespace Numerics.NET.Statistics
{
    /// <summary>Descriptive statistics.</summary>
    public static class Stats
    {
        public static double Median(double[] values) => MathNet.Numerics.Statistics.Statistics.Median(values);
    }
}
