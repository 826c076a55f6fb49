namespace GARSALIA.Core
{
    /// <summary>
    /// Computes the stops of a dynamic colour map from the data values, the tolerance and the settings.
    /// </summary>
    public static class DynamicColorStopsBuilder
    {
        /// <summary>
        /// Limits by their behaviours (never inside the tolerance or warning stops), tolerance stops at the tolerance limits
        /// for toleranced styles, warning stops inside them, percent stops evenly between finite limits for the percent style.
        /// A stop whose value cannot be known is left out; a limit that cannot be known is infinite.
        /// </summary>
        public static DynamicColorStops Create(List<double> values, IToleranceDeviation tolerance, StopValueSettings valueSettings, StopColorSettings colorSettings)
        {
            StatisticsDouble data = values == null ? null : new StatisticsDouble(values);
            StopColors colors = colorSettings.Colors;
            double? upper = tolerance?.UseUpper == true ? tolerance.Upper : null;
            double? lower = tolerance?.UseLower == true ? tolerance.Lower : null;
            bool warning = colorSettings.ColorizationStyle == ColorizationStyle.TolerancedWithWarning;

            WorkingColorStop highTol = Stop(upper, colorSettings.HighTolerance);
            WorkingColorStop lowTol = Stop(lower, colorSettings.LowTolerance);
            WorkingColorStop highWarn = warning && highTol != null ? Stop(upper - valueSettings.WarningSettings.UpperOffset, colors.HighWarning) : null;
            WorkingColorStop lowWarn = warning && lowTol != null ? Stop(lower + valueSettings.WarningSettings.LowerOffset, colors.LowWarning) : null;
            List<double> inner = new[] { highTol, lowTol, highWarn, lowWarn }.Where(s => s != null).Select(s => s.Value).ToList();

            double high = valueSettings.HighLimitSettings.GetValue(data, tolerance);
            double low = valueSettings.LowLimitSettings.GetValue(data, tolerance);
            if (inner.Count > 0)
            {
                high = Math.Max(high, inner.Max());
                low = Math.Min(low, inner.Min());
            }

            var percentStops = new List<WorkingColorStop>();
            if (colorSettings.ColorizationStyle == ColorizationStyle.PercentStops && double.IsFinite(high) && double.IsFinite(low) && high > low)
            {
                int n = colors.PercentStops.Count;
                percentStops.AddRange(colors.PercentStops.Select((c, i) => new WorkingColorStop(low + (i + 1.0) / (n + 1) * (high - low), c)));
            }

            return new DynamicColorStops(new WorkingColorStop(low, colors.LowLimit), new WorkingColorStop(high, colors.HighLimit),
                lowTol, highTol, lowWarn, highWarn, percentStops);
        }

        private static WorkingColorStop Stop(double? value, StopColor color) =>
            value is double v && double.IsFinite(v) && color != null ? new WorkingColorStop(v, color) : null;
    }
}
