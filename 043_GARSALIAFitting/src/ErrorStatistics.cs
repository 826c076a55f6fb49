/*
 * Summarizes a list of signed fit errors as nullable statistics (RMS, mean absolute value,
 * extremes, spread and count), with a validity flag and an outlier count that is set separately,
 * and saves and loads them through the Blur serializer. The serializing constructor must read
 * fields in the same order that Serialize writes them. An empty list gives an invalid instance
 * whose statistics are all null.
 */
namespace GARSALIA.Fitting
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    /// <summary>
    /// Version 1 is the value that GetSavedSchema is compared against: data saved under schema 0
    /// has no Outliers entry.
    /// </summary>
    [Blur("ErrorStatistics", 1)]
    public class ErrorStatistics : IBlurSerializable
    {
        public double? Rms { get; }
        public double? AvgAbs { get; }
        public double? MaxAbs { get; }
        public double? Max { get; }
        public double? Min { get; }
        public double? MaxMinDeviation { get; }
        public uint? Count { get; }
        public bool Valid { get; }
        public int Outliers { get; private set; }
        public void Serialize(BlurSerializer s)
        {
            s.Write(this.Rms);
            s.Write(this.AvgAbs);
            s.Write(this.MaxAbs);
            s.Write(this.Max);
            s.Write(this.Min);
            s.Write(this.MaxMinDeviation);
            s.Write(this.Count);
            s.Write(this.Valid);
            s.Write(this.Outliers);
        }
        protected ErrorStatistics(BlurSerializer s)
        {
            int schemaVersion = s.GetSavedSchema (typeof(ErrorStatistics));
            Rms = s.ReadNullable<double>();
            AvgAbs = s.ReadNullable<double>();
            MaxAbs = s.ReadNullable<double>();
            Max = s.ReadNullable<double>();
            Min = s.ReadNullable<double>();
            MaxMinDeviation = s.ReadNullable<double>();
            Count = s.ReadNullable<uint>();
            Valid = s.ReadBool();
            // Data saved under schema 0 has no Outliers value to read, so Outliers keeps its
            // default of 0.
            if (schemaVersion >= 1)
            {
                Outliers = s.ReadInt();
            }
        }
        /// <summary>
        /// Makes one pass over the errors, summing squares and absolute values and tracking the
        /// extremes. Example {-3, 1, 2}: Count 3, AvgAbs 6/3 = 2, Rms sqrt(14/3) ≈ 2.16, Max 2, Min
        /// -3, MaxMinDeviation 5, MaxAbs 3.
        /// </summary>
        public ErrorStatistics(IList<double> errors)
        {
            // An empty list leaves every statistic null and Outliers at 0, and ToString then
            // reports an invalid fit.
            if (!errors.Any())
            {
                Valid = false;
                return;
            }
            // The extremes start at the opposite ends of the double range, so the first value
            // replaces both.
            Min = double.MaxValue;
            Max = double.MinValue;
            Count = 0;
            double squaredSum = 0.0;
            double absSum = 0.0;
            foreach (double value in errors)
            {
                squaredSum += value * value;
                absSum += System.Math.Abs(value);
                if (value > Max)
                {
                    Max = value;
                }
                if (value < Min)
                {
                    Min = value;
                }
                Count = Count + 1;
            }
            AvgAbs = absSum / Count;
            double avgSquared = squaredSum;
            avgSquared /= Count.Value;
            Rms = System.Math.Sqrt(avgSquared);
            MaxMinDeviation = Max - Min;
            // MaxAbs starts from |Min| and switches to Max only when Max is larger, which covers
            // both a large negative minimum and a large positive maximum.
            MaxAbs = System.Math.Abs(Min.Value);
            if (Max > MaxAbs)
            {
                MaxAbs = System.Math.Abs(Max.Value);
            }

            Valid = true;
        }
        /// <summary>
        /// Copies every field, including Outliers, which the list constructor never sets.
        /// </summary>
        public ErrorStatistics(ErrorStatistics other)
        {
            Rms = other.Rms;
            AvgAbs = other.AvgAbs;
            MaxAbs = other.MaxAbs;
            Max = other.Max;
            Min = other.Min;
            MaxMinDeviation = other.MaxMinDeviation;
            Count = other.Count;
            Outliers = other.Outliers;
            Valid = other.Valid;
        }

        /// <summary>
        /// Builds a summary known only by its maximum and RMS. Valid is true, but AvgAbs, Max, Min,
        /// MaxMinDeviation and Count stay null, and the sign of the maximum is dropped when it is
        /// stored as MaxAbs.
        /// </summary>
        public ErrorStatistics(double? max, double? rms)
        {
            Valid = true;
            MaxAbs = max is null ? null : System.Math.Abs(max.Value);
            Rms = rms;
        }

        /// <summary>
        /// This class does not derive Outliers from the errors; it stores whatever count is passed
        /// here, and that count is then serialized and copied with the rest.
        /// </summary>
        public void SetOutlierCount(int outlierCount)
        {
            Outliers = outlierCount;
        }
        public override string ToString()
        {
            if (!Valid)
            {
                return "Invalid fit";
            }
            // Count and Outliers are widened to double? so they fit one dictionary, and null
            // values print as empty text. Each entry becomes " Key: value", and the entries are
            // joined with commas.
            Dictionary<string, double?> columns = new Dictionary<string, double?>
            {
                { "Rms", Rms },
                { "AvgAbs", AvgAbs },
                { "MaxAbs", MaxAbs },
                { "Max", Max },
                { "Min", Min },
                { "Count", Count },
                { "Outliers", Outliers },
            };
            return string.Join(",", columns.Select(d => $" {d.Key}: {d.Value}"));
        }
    }
}
