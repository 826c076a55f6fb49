namespace GARSALIA.Core
{
    /// <summary>
    /// Tolerant comparisons and safe math on doubles.
    /// </summary>
    public static class DoubleExtensionMethods
    {
        /// <summary>Default tolerance of the comparisons.</summary>
        public const double DefaultTolerance = 1e-10;

        /// <summary>The value limited to [min, max].</summary>
        public static double Clamp(this double value, double min, double max) => System.Math.Min(System.Math.Max(value, min), max);

        /// <summary>
        /// True when a and b differ by at most tolerance. Equal values (including infinities) always
        /// match; two NaNs match only when checkForNanDupes is set.
        /// </summary>
        public static bool IsEqualWithinTolerance(this double a, double b, double tolerance = DefaultTolerance, bool checkForNanDupes = true)
        {
            if (a == b)
                return true;
            if (double.IsNaN(a) || double.IsNaN(b))
                return checkForNanDupes && double.IsNaN(a) && double.IsNaN(b);
            return Math.Abs(a - b) <= tolerance;
        }

        /// <summary>Two nulls match; a null never matches a value.</summary>
        public static bool IsEqualWithinTolerance(this double? a, double? b, double tolerance = DefaultTolerance, bool checkForNanDupes = true)
        {
            if (!a.HasValue || !b.HasValue)
                return a.HasValue == b.HasValue;
            return a.Value.IsEqualWithinTolerance(b.Value, tolerance, checkForNanDupes);
        }

        public static bool IsZeroWithinTolerance(this double a, double tolerance = DefaultTolerance)
        {
            return Math.Abs(a) <= tolerance;
        }

        /// <summary>Square root that treats small negative round-off (and any negative) as 0.</summary>
        public static double SafeSqrt(double value)
        {
            return value > 0 ? Math.Sqrt(value) : 0.0;
        }

        public static double Square(double value) => value * value;

        /// <summary>The value rounded to the nearest multiple of <paramref name="nearestValue"/> (unchanged for a step &lt;= 0).</summary>
        public static double Quantize(this double value, double nearestValue) =>
            nearestValue > 0 ? Math.Round(value / nearestValue) * nearestValue : value;

        public static double DegToRad(this double degrees) => degrees * Math.PI / 180;

        public static double DegToRad(this int degrees) => DegToRad((double)degrees);

        /// <summary>An angle in degrees (as criteria hold them) brought into [0, 360) or, by default, [-180, 180).</summary>
        public static double UnwrapAngle(this double degrees, bool angleRepresentation360 = false) =>
            angleRepresentation360 ? degrees.UnwrapAngle360() : degrees.UnwrapAngle180();

        /// <summary>An angle in degrees brought into [0, 360).</summary>
        public static double UnwrapAngle360(this double degrees) => degrees - 360 * Math.Floor(degrees / 360);

        /// <summary>An angle in degrees brought into [-180, 180).</summary>
        public static double UnwrapAngle180(this double degrees) => (degrees + 180).UnwrapAngle360() - 180;

        /// <summary>An angular error (radians) as the distance it moves a point at <paramref name="size"/> from the pivot.</summary>
        public static double GetAngularErrorAsDistance(this double radians, double size) => Math.Sin(radians) * size;
    }
}
