namespace GARSALIA.Core
{
    /// <summary>Named schema numbers for <see cref="BlurAttribute"/>.</summary>
    public enum BlurVersion
    {
        Initial = 0
    }
}
