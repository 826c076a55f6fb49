namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged pressure.
    /// </summary>
    public interface IPressureRangedDouble : IRangedDoubleWithUnits<UnitOfPressure.UnitType>
    {
    }
}
