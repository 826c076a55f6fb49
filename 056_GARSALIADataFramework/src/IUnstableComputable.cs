namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// A computable that may dirty itself again through what it spawns (e.g. alignments moving their own
    /// inputs); the sweeper counts its runs and stops it at a limit.
    /// </summary>
    public interface IUnstableComputable : IComputable
    {
    }
}
