namespace GARSALIA.Enterprise
{
    /// <summary>Kind of a file attached to an enterprise upload.</summary>
    public enum FileType
    {
        Unknown,
        PDF,
        CAD
    }
}
