namespace GARSALIA.Core
{
    /// <summary>
    /// Receives progress of a long operation as a count of done units out of a total.
    /// </summary>
    public interface IUpdateProgress
    {
        void UpdateProgress(ulong count, ulong total);
    }
}
