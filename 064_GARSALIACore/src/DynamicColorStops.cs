namespace GARSALIA.Core
{
    /// <summary>
    /// Colour stops computed by <see cref="DynamicColorStopsBuilder"/>, with the named stops kept apart; a stop the style does not use is null.
    /// </summary>
    public class DynamicColorStops : ColorStops, IDynamicColorStops
    {
        public DynamicColorStops(WorkingColorStop lowLimit, WorkingColorStop highLimit, WorkingColorStop lowTolerance, WorkingColorStop highTolerance,
            WorkingColorStop lowWarning, WorkingColorStop highWarning, IEnumerable<WorkingColorStop> percentStops)
            : base(new[] { lowLimit, highLimit, lowTolerance, highTolerance, lowWarning, highWarning }.Concat(percentStops).Where(s => s != null))
        {
            LowLimit = lowLimit;
            HighLimit = highLimit;
            LowTolerance = lowTolerance;
            HighTolerance = highTolerance;
            LowWarning = lowWarning;
            HighWarning = highWarning;
        }

        public WorkingColorStop HighLimit { get; }
        public WorkingColorStop LowLimit { get; }
        public WorkingColorStop HighTolerance { get; }
        public WorkingColorStop LowTolerance { get; }
        public WorkingColorStop HighWarning { get; }
        public WorkingColorStop LowWarning { get; }
    }
}
