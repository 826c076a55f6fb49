namespace GARSALIA.Core
{
    /// <summary>
    /// Pressure units and the conversions between them.
    /// </summary>
    public static class UnitOfPressure
    {
        /// <summary>
        /// Pressure units. Micron is a micrometre of mercury.
        /// </summary>
        public enum UnitType
        {
            Pascal = 0,
            KiloPascal = 1,
            Millibar = 2,
            hPa = 3,
            Bar = 4,
            Psi = 5,
            Atmosphere = 6,
            MmHg = 7,
            InchesOfMercury = 8,
            InH2o = 9,
            Micron = 10,
        }

        /// <summary>
        /// Pascals in one <paramref name="unit"/>.
        /// </summary>
        private static double InPascals(UnitType unit) => unit switch
        {
            UnitType.Pascal => 1.0,
            UnitType.KiloPascal => 1000.0,
            UnitType.Millibar or UnitType.hPa => 100.0,
            UnitType.Bar => 100000.0,
            UnitType.Psi => 6894.757293168,
            UnitType.Atmosphere => 101325.0,
            UnitType.MmHg => 133.322387415,
            UnitType.InchesOfMercury => 3386.388640341,
            UnitType.InH2o => 249.08891,
            UnitType.Micron => 0.133322387415,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, "Pressure unit has no size.")
        };

        /// <summary>
        /// Factor that turns a pressure in <paramref name="from"/> into one in <paramref name="to"/>.
        /// </summary>
        public static double GetConversionFactor(UnitType from, UnitType to) =>
            from == to ? 1.0 : InPascals(from) / InPascals(to);

        /// <summary>
        /// Factor between the pressure units of two profiles.
        /// </summary>
        public static double GetConversionFactor(UnitsProfile from, UnitsProfile to) =>
            GetConversionFactor(from.PressureUnits, to.PressureUnits);

        /// <summary>
        /// Converts a pressure from one unit to another.
        /// </summary>
        public static double Convert(double value, UnitType from, UnitType to) =>
            from == to ? value : value * InPascals(from) / InPascals(to);

        /// <summary>
        /// Converts a pressure between the pressure units of two profiles.
        /// </summary>
        public static double Convert(double value, UnitsProfile from, UnitsProfile to) =>
            Convert(value, from.PressureUnits, to.PressureUnits);
    }
}
