namespace GARSALIA.Core
{
    /// <summary>
    /// Angle units and the conversions between them.
    /// </summary>
    public static class UnitOfAngle
    {
        /// <summary>
        /// Angle units.
        /// </summary>
        public enum UnitType
        {
            Degrees = 0,
            Radians = 1,
            Milliradians = 2,
            Arcseconds = 3,
            Arcminutes = 4,
            Gons = 5,
        }

        /// <summary>
        /// Radians in one <paramref name="unit"/>.
        /// </summary>
        private static double InRadians(UnitType unit) => unit switch
        {
            UnitType.Degrees => System.Math.PI / 180.0,
            UnitType.Radians => 1.0,
            UnitType.Milliradians => 0.001,
            UnitType.Arcseconds => System.Math.PI / 648000.0,
            UnitType.Arcminutes => System.Math.PI / 10800.0,
            UnitType.Gons => System.Math.PI / 200.0,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Angle unit has no size.")
        };

        /// <summary>
        /// Factor that turns an angle in <paramref name="from"/> into one in <paramref name="to"/>.
        /// </summary>
        public static double GetConversionFactor(UnitType from, UnitType to) =>
            from == to ? 1.0 : InRadians(from) / InRadians(to);

        /// <summary>
        /// Factor between the angle units of two profiles.
        /// </summary>
        public static double GetConversionFactor(UnitsProfile from, UnitsProfile to) =>
            GetConversionFactor(from.AngleUnits, to.AngleUnits);

        /// <summary>
        /// Converts an angle from one unit to another.
        /// </summary>
        public static double Convert(this double value, UnitType from, UnitType to) =>
            from == to ? value : value * InRadians(from) / InRadians(to);

        /// <summary>
        /// Converts an angle between the angle units of two profiles.
        /// </summary>
        public static double Convert(double value, UnitsProfile from, UnitsProfile to) =>
            Convert(value, from.AngleUnits, to.AngleUnits);

        /// <summary>
        /// Symbols written after a value shown in <paramref name="unit"/>; none for units shown by name.
        /// </summary>
        public static IEnumerable<string> GetAdditionalRepresentationsForUnit(UnitType unit) => unit switch
        {
            UnitType.Degrees => ["°"],
            UnitType.Arcminutes => ["′"],
            UnitType.Arcseconds => ["″"],
            _ => []
        };
    }
}
