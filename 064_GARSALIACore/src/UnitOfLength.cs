namespace GARSALIA.Core
{
    /// <summary>
    /// Length units and the conversions between them.
    /// </summary>
    public static class UnitOfLength
    {
        /// <summary>
        /// Length units. FractionalInch and FeetInches are display forms that convert like inches
        /// and feet.
        /// </summary>
        public enum UnitType
        {
            Undefined = 0,
            Millimeters = 1,
            Inches = 2,
            Meters = 3,
            Centimeters = 4,
            /// <summary>Micrometres.</summary>
            Microns = 5,
            Feet = 6,
            Yards = 7,
            Miles = 8,
            Kilometers = 9,
            Points = 10,
            Picas = 11,
            Mils = 12,
            Microinch = 13,
            USSurveyFoot = 14,
            Decimeters = 15,
            Nanometers = 16,
            FractionalInch = 17,
            FeetInches = 18,
        }

        /// <summary>
        /// Metres in one <paramref name="unit"/>.
        /// </summary>
        private static double InMeters(UnitType unit) => unit switch
        {
            UnitType.Millimeters => 0.001,
            UnitType.Inches or UnitType.FractionalInch => 0.0254,
            UnitType.Meters => 1.0,
            UnitType.Centimeters => 0.01,
            UnitType.Microns => 1e-6,
            UnitType.Feet or UnitType.FeetInches => 0.3048,
            UnitType.Yards => 0.9144,
            UnitType.Miles => 1609.344,
            UnitType.Kilometers => 1000.0,
            UnitType.Points => 0.0254 / 72.0,
            UnitType.Picas => 0.0254 / 6.0,
            UnitType.Mils => 0.0254e-3,
            UnitType.Microinch => 0.0254e-6,
            UnitType.USSurveyFoot => 1200.0 / 3937.0,
            UnitType.Decimeters => 0.1,
            UnitType.Nanometers => 1e-9,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Length unit has no size.")
        };

        /// <summary>
        /// Factor that turns a value in <paramref name="from"/> into one in <paramref name="to"/>.
        /// </summary>
        public static double GetConversionFactor(UnitType from, UnitType to) =>
            from == to ? 1.0 : InMeters(from) / InMeters(to);

        /// <summary>
        /// Factor between the length units of two profiles.
        /// </summary>
        public static double GetConversionFactor(UnitsProfile from, UnitsProfile to) =>
            GetConversionFactor(from.LengthUnits, to.LengthUnits);

        /// <summary>
        /// Converts a length from one unit to another.
        /// </summary>
        public static double Convert(this double value, UnitType from, UnitType to) =>
            from == to ? value : value * InMeters(from) / InMeters(to);

        /// <summary>
        /// Converts a length between the length units of two profiles.
        /// </summary>
        public static double Convert(double value, UnitsProfile from, UnitsProfile to) =>
            Convert(value, from.LengthUnits, to.LengthUnits);
    }
}
