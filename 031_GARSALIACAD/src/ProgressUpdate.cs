namespace GARSALIA.CAD
{
    /// <summary>
    /// One progress report of a CAD feature extraction, passed to an <see cref="System.IProgress{T}"/>.
    /// </summary>
    public class ProgressUpdate
    {
    }
}
