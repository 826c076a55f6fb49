namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged time.
    /// </summary>
    public interface ITimeRangedDouble : IRangedDoubleWithUnits<UnitOfTime.UnitType>
    {
    }
}
