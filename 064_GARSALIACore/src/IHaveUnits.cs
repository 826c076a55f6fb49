namespace GARSALIA.Core
{
    /// <summary>
    /// Something whose value is given in units.
    /// </summary>
    public interface IHaveUnits
    {
        bool UnitsMatch(IHaveUnits item);
    }
}
