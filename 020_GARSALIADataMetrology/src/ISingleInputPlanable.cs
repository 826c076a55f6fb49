namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// A geometry behavior that is fitted in a single plane, so it may take one projection plane as input. (marker interface)
    /// </summary>
    public interface ISingleInputPlanable
    {
    }
}
