namespace GARSALIA.Core
{
    /// <summary>
    /// Temperature units and the conversions between them (scales with offsets, so no factor).
    /// </summary>
    public static class UnitOfTemperature
    {
        /// <summary>
        /// Temperature units.
        /// </summary>
        public enum UnitType
        {
            Celsius = 0,
            Fahrenheit = 1,
            Kelvin = 2,
        }

        /// <summary>
        /// Converts a temperature from one scale to another.
        /// </summary>
        public static double Convert(double value, UnitType from, UnitType to)
        {
            if (from == to)
                return value;

            double kelvin = from switch
            {
                UnitType.Celsius => value + 273.15,
                UnitType.Fahrenheit => (value - 32.0) * 5.0 / 9.0 + 273.15,
                UnitType.Kelvin => value,
                _ => throw new ArgumentOutOfRangeException(nameof(from), from, "Unknown temperature unit.")
            };

            return to switch
            {
                UnitType.Celsius => kelvin - 273.15,
                UnitType.Fahrenheit => (kelvin - 273.15) * 9.0 / 5.0 + 32.0,
                UnitType.Kelvin => kelvin,
                _ => throw new ArgumentOutOfRangeException(nameof(to), to, "Unknown temperature unit.")
            };
        }

        /// <summary>
        /// Converts a temperature between the temperature units of two profiles.
        /// </summary>
        public static double Convert(double value, UnitsProfile from, UnitsProfile to) =>
            Convert(value, from.TemperatureUnits, to.TemperatureUnits);
    }
}
