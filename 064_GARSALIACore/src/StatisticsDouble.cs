/*
 * Summarises a sequence of doubles in one pass that gathers sums, squares and extremes. A second
 * pass computes the standard deviation around the mean. The results are read-only after
 * construction, and they round-trip through BlurSerializer in a fixed field order.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Summary statistics of a set of values. NaN values are skipped; with no values every statistic
    /// is NaN and <see cref="Count"/> is 0.
    /// </summary>
    [Blur("StatisticsDouble", 0)]
    public class StatisticsDouble : IBlurSerializable
    {
        public int Count { get; private set; }
        public double Min { get; private set; } = double.NaN;
        public double Max { get; private set; } = double.NaN;
        public double MaxAbs { get; private set; } = double.NaN;
        public double Avg { get; private set; } = double.NaN;
        public double AvgAbs { get; private set; } = double.NaN;
        public double Rms { get; private set; } = double.NaN;
        public double StdDev { get; private set; } = double.NaN;
        /// <summary>
        /// Range is derived rather than stored, and it is NaN when there are no values.
        /// </summary>
        public double Range => Max - Min;

        public StatisticsDouble(IEnumerable<double> values)
        {
            if (values == null)
                return;
            // The sentinels are replaced by the first value that is not NaN.
            double sum = 0, sumAbs = 0, sumSq = 0, min = double.MaxValue, max = double.MinValue;
            int n = 0;
            // The values are enumerated again for StdDev, so the sequence must yield the same
            // items both times.
            foreach (double v in values)
            {
                if (double.IsNaN(v))
                    continue;
                n++;
                sum += v;
                sumAbs += Math.Abs(v);
                sumSq += v * v;
                min = Math.Min(min, v);
                max = Math.Max(max, v);
            }
            // With null input, or only NaN values, Count stays 0 and every statistic keeps its NaN
            // default.
            if (n == 0)
                return;
            Count = n;
            Min = min;
            Max = max;
            // Example: for the values -3 and 2, MaxAbs is max(3, 2) = 3.
            MaxAbs = Math.Max(Math.Abs(min), Math.Abs(max));
            Avg = sum / n;
            AvgAbs = sumAbs / n;
            // Example: for the values 3 and 4, Rms is sqrt((9 + 16) / 2), about 3.54, while Avg is
            // 3.5.
            Rms = Math.Sqrt(sumSq / n);
            // Sample standard deviation, from the deviations from the mean; a single value has none.
            StdDev = n > 1 ? Math.Sqrt(values.Where(v => !double.IsNaN(v)).Sum(v => (v - Avg) * (v - Avg)) / (n - 1)) : 0.0;
        }

        protected StatisticsDouble(BlurSerializer s)
        {
            // These reads must follow the same order as the writes in Serialize.
            Count = s.ReadInt();
            Min = s.ReadDouble();
            Max = s.ReadDouble();
            MaxAbs = s.ReadDouble();
            Avg = s.ReadDouble();
            AvgAbs = s.ReadDouble();
            Rms = s.ReadDouble();
            StdDev = s.ReadDouble();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(Count);
            s.Write(Min);
            s.Write(Max);
            s.Write(MaxAbs);
            s.Write(Avg);
            s.Write(AvgAbs);
            s.Write(Rms);
            s.Write(StdDev);
        }
    }
}
