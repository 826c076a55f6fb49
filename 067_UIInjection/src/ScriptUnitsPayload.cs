using GARSALIA.Core;

namespace UI.Injection
{
    /// <summary>
    /// The length, angle and temperature units for the running script.
    /// </summary>
    public class ScriptUnitsPayload
    {
        public UnitOfLength.UnitType LengthUnits { get; set; }

        public UnitOfAngle.UnitType AngleUnits { get; set; }

        public UnitOfTemperature.UnitType TemperatureUnits { get; set; }
    }
}
