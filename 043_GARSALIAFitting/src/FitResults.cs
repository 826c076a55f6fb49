/*
 * Holds a plain summary of fit errors (RMS, average, largest magnitude and count) that can be
 * built from raw errors or copied, rescaled to another length unit, and saved through the Blur
 * serializer in the field order Rms, Avg, Max, Count.
 */
namespace GARSALIA.Fitting
{
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    [Blur("FitResults", 0)]
    public class FitResults : IBlurSerializable
    {
        public double Rms { get; set; }
        public double Avg { get; set; }
        public double Max { get; set; }
        public int Count { get; set; }

        public void Serialize(BlurSerializer s)
        {
            s.Write(this.Rms);
            s.Write(this.Avg);
            s.Write(this.Max);
            s.Write(this.Count);
        }

        protected FitResults (BlurSerializer s)
        {
            Rms = s.ReadDouble();
            Avg = s.ReadDouble();
            Max = s.ReadDouble();
            Count = s.ReadInt();
        }
        public FitResults()
        {
        }

        public FitResults(FitResults source)
        {
            this.Set(source);
        }

        public FitResults(IEnumerable<double> errors)
        {
            this.Set(errors);
        }

        private void Set(FitResults source)
        {
            this.Rms = source.Rms;
            this.Avg = source.Avg;
            this.Max = source.Max;
            this.Count = source.Count;
        }

        /// <summary>
        /// A null or empty sequence gives all zeros and Count 0, so the statistics helpers never
        /// run on no data. The sequence is copied to an array once, so it is enumerated only a
        /// single time.
        /// </summary>
        private void Set(IEnumerable<double> errors)
        {
            var data = errors?.ToArray();
            if (data is not { Length: > 0 })
            {
                this.Count = 0;
                this.Avg = this.Max = this.Rms = 0;
                return;
            }

            this.Rms = data.RMS();
            this.Avg = data.Avg();
            this.Max = data.MaxAbs();
            this.Count = data.Count();
        }

        /// <summary>
        /// Always returns a new object. Only the length-valued fields are scaled and Count is not,
        /// so a factor of 0.5 turns Rms 4, Avg 2, Max 6 into 2, 1, 3.
        /// </summary>
        public FitResults Convert(UnitOfLength.UnitType from, UnitOfLength.UnitType to)
        {
            FitResults newRes = new FitResults(this);
            if (from == to)
            {
                return newRes;
            }

            double factor = UnitOfLength.GetConversionFactor(from, to);
            newRes.ScaleLength(factor);
            return newRes;
        }

        /// <summary>
        /// Only the length units of the two profiles take part in the conversion.
        /// </summary>
        public FitResults Convert(UnitsProfile from, UnitsProfile to)
        {
            return this.Convert(from.LengthUnits, to.LengthUnits);
        }

        /// <summary>
        /// Scales this instance in place, whereas Convert returns a scaled copy.
        /// </summary>
        public void ScaleLength(double s)
        {
            this.Rms *= s;
            this.Avg *= s;
            this.Max *= s;
        }
        public override string ToString()
        {
            return $"Max: {this.Max}, Avg: {this.Avg}, RMS: {this.Rms}, Count {this.Count}";
        }
    }
}
