namespace GARSALIA.Core
{
    /// <summary>
    /// Gives the nominal size used to look up a general tolerance; null when there is none.
    /// </summary>
    public interface INominalValueProvider
    {
        double? GetNominalValue();
    }
}
