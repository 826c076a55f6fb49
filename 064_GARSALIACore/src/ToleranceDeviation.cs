using System.Globalization;

namespace GARSALIA.Core
{
    /// <summary>
    /// A fixed two-sided tolerance: a value passes when Lower &lt;= value &lt;= Upper for the limits in
    /// use. Lower is signed, so ±0.05 is Lower -0.05, Upper 0.05.
    /// </summary>
    [Blur("ToleranceDeviation")]
    public class ToleranceDeviation : IToleranceDeviation, IBlurSerializable
    {
        protected double _lower;
        protected double _upper;
        protected bool _useLower;
        protected bool _useUpper;

        public ToleranceDeviation(double lower, double upper, bool useLower, bool useUpper)
        {
            _lower = lower;
            _upper = upper;
            _useLower = useLower;
            _useUpper = useUpper;
        }

        protected ToleranceDeviation(BlurSerializer s)
        {
            _lower = s.ReadDouble();
            _upper = s.ReadDouble();
            _useLower = s.ReadBool();
            _useUpper = s.ReadBool();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_lower);
            s.Write(_upper);
            s.Write(_useLower);
            s.Write(_useUpper);
        }

        /// <summary>
        /// Both limits in use at -|tolerance| and +|tolerance|.
        /// </summary>
        public static ToleranceDeviation CreateSymmetric(double tolerance) =>
            new ToleranceDeviation(-Math.Abs(tolerance), Math.Abs(tolerance), true, true);

        /// <summary>
        /// The values all reads go through, so a derived type can take them from elsewhere.
        /// </summary>
        protected virtual (double Lower, double Upper, bool UseLower, bool UseUpper) Values =>
            (_lower, _upper, _useLower, _useUpper);

        public double Upper => Values.Upper;

        public double Lower => Values.Lower;

        public bool UseUpper => Values.UseUpper;

        public bool UseLower => Values.UseLower;

        /// <summary>
        /// Compares the four values of the same runtime type; the hash is by reference because
        /// derived types can change their values.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is ToleranceDeviation d && d.GetType() == GetType() && d.Lower.Equals(Lower) && d.Upper.Equals(Upper)
            && d.UseLower == UseLower && d.UseUpper == UseUpper;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// E.g. "-0.05 / 0.05"; a limit not in use shows as an open end.
        /// </summary>
        public override string ToString() =>
            (UseLower ? Lower.ToString(CultureInfo.InvariantCulture) : "-∞") + " / " +
            (UseUpper ? Upper.ToString(CultureInfo.InvariantCulture) : "+∞");
    }
}
