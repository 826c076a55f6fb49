namespace GARSALIA.Core
{
    /// <summary>
    /// The colours of every stop a dynamic colour map can have: the two limits, the tolerance and warning stops and
    /// the percent stops between the limits. Which of them are used depends on the <see cref="ColorizationStyle"/>.
    /// </summary>
    [Blur("StopColors")]
    public class StopColors : IBlurSerializable
    {
        public StopColors(EndStopColor lowLimit, EndStopColor highLimit, StopColor lowTolerance, StopColor highTolerance,
            StopColor lowWarning, StopColor highWarning, List<StopColor> percentStops)
        {
            LowLimit = lowLimit;
            HighLimit = highLimit;
            LowTolerance = lowTolerance;
            HighTolerance = highTolerance;
            LowWarning = lowWarning;
            HighWarning = highWarning;
            PercentStops = percentStops ?? new List<StopColor>();
        }

        protected StopColors(BlurSerializer s)
        {
            LowLimit = (EndStopColor)s.ReadObject();
            HighLimit = (EndStopColor)s.ReadObject();
            LowTolerance = (StopColor)s.ReadObject();
            HighTolerance = (StopColor)s.ReadObject();
            LowWarning = (StopColor)s.ReadObject();
            HighWarning = (StopColor)s.ReadObject();
            PercentStops = s.ReadObjectList<StopColor>() ?? new List<StopColor>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(LowLimit);
            s.Write(HighLimit);
            s.Write(LowTolerance);
            s.Write(HighTolerance);
            s.Write(LowWarning);
            s.Write(HighWarning);
            s.WriteObjects(PercentStops);
        }

        public EndStopColor LowLimit { get; private set; }
        public EndStopColor HighLimit { get; private set; }
        public StopColor LowTolerance { get; private set; }
        public StopColor HighTolerance { get; private set; }
        public StopColor LowWarning { get; private set; }
        public StopColor HighWarning { get; private set; }

        /// <summary>Colours of the stops evenly spaced between the limits, lowest first.</summary>
        public List<StopColor> PercentStops { get; private set; }

        /// <summary>Every stop colour held.</summary>
        public IEnumerable<StopColor> All =>
            new[] { LowLimit, HighLimit, LowTolerance, HighTolerance, LowWarning, HighWarning }.Concat(PercentStops).Where(c => c != null);

        /// <summary>A deep copy.</summary>
        public StopColors Clone() =>
            new StopColors((EndStopColor)LowLimit?.MakeCopy(), (EndStopColor)HighLimit?.MakeCopy(), LowTolerance?.MakeCopy(), HighTolerance?.MakeCopy(),
                LowWarning?.MakeCopy(), HighWarning?.MakeCopy(), PercentStops.Select(c => c.MakeCopy()).ToList());

        /// <summary>Adds default colours for the stops <paramref name="style"/> uses and these colours lack; returns this.</summary>
        public StopColors OnColorizationStyleChanged(ColorizationStyle style)
        {
            StopColors defaults = StopColorSettingsFactory.CreateDefaultStopColors();
            LowLimit ??= defaults.LowLimit;
            HighLimit ??= defaults.HighLimit;
            if (style is ColorizationStyle.Toleranced or ColorizationStyle.TolerancedWithWarning)
            {
                LowTolerance ??= defaults.LowTolerance;
                HighTolerance ??= defaults.HighTolerance;
            }
            if (style == ColorizationStyle.TolerancedWithWarning)
            {
                LowWarning ??= defaults.LowWarning;
                HighWarning ??= defaults.HighWarning;
            }
            if (style == ColorizationStyle.PercentStops && PercentStops.Count == 0)
                PercentStops = PercentStopsBuilder.Build(LowLimit.Above, HighLimit.Below, 3, PercentStopsColorStyle.Continuous);
            return this;
        }

        /// <summary>A copy with <paramref name="numberOfStops"/> percent stops blended from the low to the high limit colour.</summary>
        public StopColors WithPercentStops(int numberOfStops, PercentStopsColorStyle colorStyle)
        {
            StopColors copy = Clone();
            copy.PercentStops = PercentStopsBuilder.Build(LowLimit.Above, HighLimit.Below, numberOfStops, colorStyle);
            return copy;
        }
    }
}
