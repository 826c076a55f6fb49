namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Where the active tolerance comes from: the user's own value or the general (ISO 2768) table
    /// looked up by nominal value.
    /// </summary>
    public enum ToleranceDefinedBy
    {
        User,
        Norm
    }
}
