namespace GARSALIA.Core
{
    /// <summary>
    /// The units a set of values is expressed in: length, angle, pressure, temperature and time.
    /// A new profile holds millimetres, degrees, millibar, Celsius and seconds; <see cref="Default"/>
    /// holds the building's base units.
    /// </summary>
    [Blur("UnitsProfile")]
    public class UnitsProfile : IBlurSerializable
    {
        /// <summary>
        /// The building's base units (inches, degrees, psi, Fahrenheit, seconds); copy it before
        /// changing units for one use.
        /// </summary>
        public static UnitsProfile Default { get; } = new UnitsProfile(UnitOfLength.UnitType.Inches,
            UnitOfAngle.UnitType.Degrees, UnitOfPressure.UnitType.Psi, UnitOfTemperature.UnitType.Fahrenheit,
            UnitOfTime.UnitType.Seconds);

        public UnitsProfile()
            : this(UnitOfLength.UnitType.Millimeters, UnitOfAngle.UnitType.Degrees, UnitOfPressure.UnitType.Millibar,
                UnitOfTemperature.UnitType.Celsius, UnitOfTime.UnitType.Seconds)
        {
        }

        public UnitsProfile(UnitOfLength.UnitType lengthUnits, UnitOfAngle.UnitType angleUnits,
            UnitOfPressure.UnitType pressureUnits, UnitOfTemperature.UnitType temperatureUnits,
            UnitOfTime.UnitType timeUnits)
        {
            LengthUnits = lengthUnits;
            AngleUnits = angleUnits;
            PressureUnits = pressureUnits;
            TemperatureUnits = temperatureUnits;
            TimeUnits = timeUnits;
        }

        public UnitsProfile(UnitsProfile other)
            : this(other.LengthUnits, other.AngleUnits, other.PressureUnits, other.TemperatureUnits, other.TimeUnits)
        {
        }

        /// <summary>
        /// Reads the units in the order <see cref="Serialize"/> writes them.
        /// </summary>
        protected UnitsProfile(BlurSerializer s)
        {
            LengthUnits = s.Read<UnitOfLength.UnitType>();
            AngleUnits = s.Read<UnitOfAngle.UnitType>();
            PressureUnits = s.Read<UnitOfPressure.UnitType>();
            TemperatureUnits = s.Read<UnitOfTemperature.UnitType>();
            TimeUnits = s.Read<UnitOfTime.UnitType>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(LengthUnits);
            s.Write(AngleUnits);
            s.Write(PressureUnits);
            s.Write(TemperatureUnits);
            s.Write(TimeUnits);
        }

        public UnitOfLength.UnitType LengthUnits { get; set; }

        public UnitOfAngle.UnitType AngleUnits { get; set; }

        public UnitOfPressure.UnitType PressureUnits { get; set; }

        public UnitOfTemperature.UnitType TemperatureUnits { get; set; }

        public UnitOfTime.UnitType TimeUnits { get; set; }
    }
}
