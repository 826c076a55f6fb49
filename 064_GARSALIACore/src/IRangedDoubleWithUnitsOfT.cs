namespace GARSALIA.Core
{
    /// <summary>
    /// A ranged double action parameter in units of the enum T.
    /// </summary>
    public interface IRangedDoubleWithUnits<T> : IRangedDoubleWithUnits where T : unmanaged, Enum
    {
        T UnitsType { get; }
        double GetValue(T desiredUnits);
    }
}
