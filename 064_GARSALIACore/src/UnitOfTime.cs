namespace GARSALIA.Core
{
    /// <summary>
    /// Time units and the conversions between them.
    /// </summary>
    public static class UnitOfTime
    {
        /// <summary>
        /// Time units; other spellings of a unit share its value.
        /// </summary>
        public enum UnitType
        {
            Seconds = 0,
            Second = Seconds,
            second = Seconds,
            SECOND_TYPE = Seconds,

            Milliseconds = 1,
            Millisecond = Milliseconds,
            millisecond = Milliseconds,
            MILLISECOND = Milliseconds,
        }

        /// <summary>
        /// Seconds in one <paramref name="unit"/>.
        /// </summary>
        private static double InSeconds(UnitType unit) => unit switch
        {
            UnitType.Seconds => 1.0,
            UnitType.Milliseconds => 0.001,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Time unit has no size.")
        };

        /// <summary>
        /// Converts a time from one unit to another.
        /// </summary>
        public static double Convert(double value, UnitType from, UnitType to) =>
            from == to ? value : value * InSeconds(from) / InSeconds(to);

        /// <summary>
        /// Converts a time between the time units of two profiles.
        /// </summary>
        public static double Convert(double value, UnitsProfile from, UnitsProfile to) =>
            Convert(value, from.TimeUnits, to.TimeUnits);
    }
}
