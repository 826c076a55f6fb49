namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged length.
    /// </summary>
    public interface ILengthRangedDouble : IRangedDoubleWithUnits<UnitOfLength.UnitType>
    {
    }
}
