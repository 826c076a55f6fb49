using GARSALIA.Core.Tolerance;

namespace GARSALIA.Core
{
    /// <summary>
    /// Checks values against tolerances and edits tolerances. A plain high tolerance only limits
    /// from above; a deviation limits on each side whose Use flag is set; settings use their active
    /// tolerance.
    /// </summary>
    public static class ToleranceExtensions
    {
        private static IHighTolerance Active(IHighTolerance tolerance) =>
            tolerance is IToleranceSettings settings ? settings.ActiveTolerance : tolerance;

        /// <summary>
        /// False only for a deviation with neither limit in use.
        /// </summary>
        public static bool IsActive(this IHighTolerance tolerance) =>
            Active(tolerance) is not IToleranceDeviation d || d.UseUpper || d.UseLower;

        /// <summary>
        /// None if the tolerance is inactive; otherwise High or Low with amountOut = value - limit
        /// (e.g. 0.07 against +0.05 gives 0.02), or Pass with amountOut 0.
        /// </summary>
        public static TolResult IsOutsideTolerance(this IHighTolerance tolerance, double value, ref double amountOut)
        {
            amountOut = 0;
            var active = Active(tolerance);
            if (!active.IsActive())
                return TolResult.None;

            var deviation = active as IToleranceDeviation;
            if ((deviation == null || deviation.UseUpper) && value > active.Upper)
            {
                amountOut = value - active.Upper;
                return TolResult.High;
            }

            if (deviation != null && deviation.UseLower && value < deviation.Lower)
            {
                amountOut = value - deviation.Lower;
                return TolResult.Low;
            }

            return TolResult.Pass;
        }

        public static TolResult IsOutsideTolerance(this IToleranceDeviation tolerance, double value, out double amountOut)
        {
            amountOut = 0;
            return tolerance.IsOutsideTolerance(value, ref amountOut);
        }

        public static bool IsOutsideTolerance(this IHighTolerance tolerance, double value)
        {
            double amountOut = 0;
            return tolerance.IsOutsideTolerance(value, ref amountOut) is TolResult.High or TolResult.Low;
        }

        /// <summary>
        /// A value against a symmetric tolerance: outside when |value| exceeds it.
        /// </summary>
        public static bool IsOutsideTolerance(this double value, double tolerance) => Math.Abs(value) > tolerance;

        public static ToleranceDeviationResult EvaluateTolerance(this IHighTolerance tolerance, double value)
        {
            double amountOut = 0;
            var result = tolerance.IsOutsideTolerance(value, ref amountOut);
            return new ToleranceDeviationResult(result, amountOut);
        }

        public static double EvaluateAmountOut(this IHighTolerance tolerance, double value)
        {
            double amountOut = 0;
            tolerance.IsOutsideTolerance(value, ref amountOut);
            return amountOut;
        }

        /// <summary>
        /// True when both limits are in use, so the band Upper - Lower exists.
        /// </summary>
        public static bool CanGetDeviationRange(this IToleranceDeviation tolerance) => tolerance.UseUpper && tolerance.UseLower;

        /// <summary>
        /// Copies the values of <paramref name="source"/> into <paramref name="target"/>, keeping
        /// the target object. Settings take settings whole; a deviation also takes the lower limit
        /// and flags when the source has them.
        /// </summary>
        public static void Set(this ISetHighTolerance target, IHighTolerance source)
        {
            if (target is IToleranceSettings targetSettings && source is IToleranceSettings sourceSettings)
            {
                targetSettings.Set(sourceSettings);
                return;
            }

            target.Upper = source.Upper;
            if (target is ISetToleranceDeviation deviation && source is IToleranceDeviation from)
            {
                deviation.Lower = from.Lower;
                deviation.UseUpper = from.UseUpper;
                deviation.UseLower = from.UseLower;
            }
        }

        /// <summary>
        /// Sets the provider's tolerance to the values of <paramref name="newTolerance"/>.
        /// </summary>
        public static void Set(this ISetToleranceProvider provider, IHighTolerance newTolerance) =>
            provider.GetTolerance().Set(newTolerance);

        /// <summary>
        /// Both limits in use at -|tolerance| and +|tolerance|.
        /// </summary>
        public static void SetSymmetric(this ISetToleranceDeviation deviation, double tolerance) =>
            deviation.Set(ToleranceDeviation.CreateSymmetric(tolerance));

        /// <summary>
        /// Turns both limits off, leaving their values.
        /// </summary>
        public static void SetInactive(this ISetToleranceDeviation deviation)
        {
            deviation.UseUpper = false;
            deviation.UseLower = false;
        }

        /// <summary>
        /// Multiplies the limits by <paramref name="factor"/>, e.g. for a change of units.
        /// </summary>
        public static void Scale(this ISetHighTolerance tolerance, double factor)
        {
            tolerance.Upper *= factor;
            if (tolerance is ISetToleranceDeviation deviation)
                deviation.Lower *= factor;
        }

        /// <summary>
        /// A copy with the upper limit set and in use.
        /// </summary>
        public static ToleranceDeviation NewSetHigh(this IToleranceDeviation t, double upper) =>
            new ToleranceDeviation(t.Lower, upper, t.UseLower, true);

        /// <summary>
        /// A copy with the lower limit set and in use.
        /// </summary>
        public static ToleranceDeviation NewSetLow(this IToleranceDeviation t, double lower) =>
            new ToleranceDeviation(lower, t.Upper, true, t.UseUpper);

        public static ToleranceDeviation NewSetUseHigh(this IToleranceDeviation t, bool useUpper) =>
            new ToleranceDeviation(t.Lower, t.Upper, t.UseLower, useUpper);

        public static ToleranceDeviation NewSetUseLow(this IToleranceDeviation t, bool useLower) =>
            new ToleranceDeviation(t.Lower, t.Upper, useLower, t.UseUpper);
    }
}
