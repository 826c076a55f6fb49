using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// The preset colour settings, one per <see cref="ColorizerStyleType"/> other than None and Custom; the instances are shared.
    /// </summary>
    public static class StopColorSettingsFactory
    {
        /// <summary>Grey for values that cannot be coloured; not a background colour.</summary>
        public static readonly Color GrayNotBackgroundColor = Color.FromArgb(255, 150, 150, 150);

        private static readonly Color InToleranceColor = Color.FromArgb(255, 0, 200, 0);
        private static readonly Color WarningColor = Color.FromArgb(255, 255, 220, 0);

        public static readonly Dictionary<ColorizerStyleType, StopColorSettings> DefaultStopColorSettings = new Dictionary<ColorizerStyleType, StopColorSettings>
        {
            { ColorizerStyleType.Continuous, new StopColorSettings(ColorizerStyleType.Continuous, ColorizationStyle.PercentStops, Spectrum(3, false)) },
            { ColorizerStyleType.TolerancedContinuous, new StopColorSettings(ColorizerStyleType.TolerancedContinuous, ColorizationStyle.Toleranced, CreateDefaultStopColors()) },
            { ColorizerStyleType.TolerancedGoNoGo, new StopColorSettings(ColorizerStyleType.TolerancedGoNoGo, ColorizationStyle.Toleranced, GoNoGo(false)) },
            { ColorizerStyleType.TolerancedGoNoGoWithWarning, new StopColorSettings(ColorizerStyleType.TolerancedGoNoGoWithWarning, ColorizationStyle.TolerancedWithWarning, GoNoGo(true)) },
            { ColorizerStyleType.DiscreteEightColor, new StopColorSettings(ColorizerStyleType.DiscreteEightColor, ColorizationStyle.PercentStops, Spectrum(7, true)) },
            { ColorizerStyleType.DiscreteSixteenColor, new StopColorSettings(ColorizerStyleType.DiscreteSixteenColor, ColorizationStyle.PercentStops, Spectrum(15, true)) },
            { ColorizerStyleType.DiscreteThirtyTwoColor, new StopColorSettings(ColorizerStyleType.DiscreteThirtyTwoColor, ColorizationStyle.PercentStops, Spectrum(31, true)) },
        };

        /// <summary>
        /// Blue below the low limit, red above the high limit, green inside tolerance blending to blue and red at the limits,
        /// yellow warning stops.
        /// </summary>
        public static StopColors CreateDefaultStopColors() =>
            new StopColors(new EndStopColor(Hue(0), Hue(0)), new EndStopColor(Hue(1), Hue(1)), new StopColor(InToleranceColor), new StopColor(InToleranceColor),
                new StopColor(WarningColor, InToleranceColor), new StopColor(InToleranceColor, WarningColor), new List<StopColor>());

        /// <summary>Blue to red through the hues, with <paramref name="interiorStops"/> percent stops, as bands when <paramref name="discrete"/>.</summary>
        private static StopColors Spectrum(int interiorStops, bool discrete)
        {
            int n = interiorStops;
            var stops = Enumerable.Range(0, n).Select(i => discrete
                ? new StopColor(Hue((i + 1.0) / n), Hue((double)i / n))
                : new StopColor(Hue((i + 1.0) / (n + 1)))).ToList();
            StopColors colors = CreateDefaultStopColors();
            return new StopColors(colors.LowLimit, colors.HighLimit, null, null, null, null, stops);
        }

        /// <summary>Green in tolerance, blue below, red above (and yellow between warning and tolerance), in steps.</summary>
        private static StopColors GoNoGo(bool warning)
        {
            Color low = Hue(0), high = Hue(1), inside = warning ? WarningColor : InToleranceColor;
            return new StopColors(new EndStopColor(low), new EndStopColor(high), new StopColor(inside, low), new StopColor(high, inside),
                warning ? new StopColor(InToleranceColor, WarningColor) : null, warning ? new StopColor(WarningColor, InToleranceColor) : null, new List<StopColor>());
        }

        /// <summary>Fully saturated colour from blue (0) through cyan, green and yellow to red (1).</summary>
        private static Color Hue(double t)
        {
            double h = (1 - Math.Clamp(t, 0, 1)) * 4;
            int i = (int)Math.Min(Math.Floor(h), 3);
            int f = (int)Math.Round((h - i) * 255);
            return i switch
            {
                0 => Color.FromArgb(255, 255, f, 0),
                1 => Color.FromArgb(255, 255 - f, 255, 0),
                2 => Color.FromArgb(255, 0, 255, f),
                _ => Color.FromArgb(255, 0, 255 - f, 255),
            };
        }
    }
}
