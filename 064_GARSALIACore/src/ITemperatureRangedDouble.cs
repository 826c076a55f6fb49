namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged temperature.
    /// </summary>
    public interface ITemperatureRangedDouble : IRangedDoubleWithUnits<UnitOfTemperature.UnitType>
    {
    }
}
