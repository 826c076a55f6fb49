namespace GARSALIA.Core
{
    /// <summary>An object placed by a transform (instruments, physical toys, scan passes).</summary>
    public interface INTransform
    {
        NTransform Transform { get; }
    }
}
