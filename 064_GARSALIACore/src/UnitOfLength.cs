namespace GARSALIA.Core
{
    /// <summary>
    /// Length units and the conversions between them.
    /// </summary>
    public static class UnitOfLength
    {
        /// <summary>
        /// Length units; other spellings of a unit share its value. FractionalInch and FeetInches
        /// are display forms that convert like inches and feet.
        /// </summary>
        public enum UnitType
        {
            Undefined = 0,
            UNKNOWN = Undefined,

            Millimeters = 1,
            Millimeter = Millimeters,
            millimeter = Millimeters,
            millimeters = Millimeters,
            MilliMeter = Millimeters,
            Milimeter = Millimeters,
            mm = Millimeters,
            MM = Millimeters,
            mm_millimeter = Millimeters,

            Inches = 2,
            Inch = Inches,
            inches = Inches,
            inch = Inches,
            in_inch = Inches,
            ENGINEERING_INCH = Inches,
            Imperial = Inches,

            Meters = 3,
            Meter = Meters,
            meters = Meters,
            meter = Meters,
            METER = Meters,

            Centimeters = 4,
            Centimeter = Centimeters,
            CM = Centimeters,
            CENTIMETER = Centimeters,

            /// <summary>Micrometres; PartsPerMillion is a millionth of a metre.</summary>
            Microns = 5,
            Micron = Microns,
            micrometers = Microns,
            MICRON = Microns,
            Metric = Microns,
            PartsPerMillion = Microns,

            Feet = 6,
            Foot = Feet,
            ENGINEERING_FOOT = Feet,
            Decimal = Feet,

            Yards = 7,
            Yard = Yards,
            YARD = Yards,

            Miles = 8,
            Mile = Miles,
            MILE = Miles,

            Kilometers = 9,
            Kilometer = Kilometers,

            Points = 10,
            Point = Points,

            Picas = 11,
            Pica = Picas,

            Mils = 12,
            Microinch = 13,
            USSurveyFoot = 14,

            Decimeters = 15,
            DECIMETER = Decimeters,

            Nanometers = 16,
            NANOMETER = Nanometers,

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
