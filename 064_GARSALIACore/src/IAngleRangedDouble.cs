namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged angle.
    /// </summary>
    public interface IAngleRangedDouble : IRangedDoubleWithUnits<UnitOfAngle.UnitType>
    {
    }
}
