namespace GARSALIA.Core
{
    /// <summary>
    /// An old parameter kind that converts itself into the current one.
    /// </summary>
    public interface ISupportLegacyActionParam
    {
        IActionParameter ConvertToNewType(UnitsProfile instrumentUnits);
    }
}
