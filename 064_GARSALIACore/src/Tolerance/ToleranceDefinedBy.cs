namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Where the active tolerance comes from: the user's own value or the general (ISO 2768) table
    /// looked up by nominal value. The other names are aliases.
    /// </summary>
    public enum ToleranceDefinedBy
    {
        User,
        Norm,

        UserDefined = User,
        Custom = User,
        Nominally = Norm,
        ISO_2768 = Norm,
        DeviationsTable = Norm,
    }
}
