namespace GARSALIA.Core
{
    /// <summary>
    /// Settings that are saved only when asked, not on every property change. (marker interface)
    /// </summary>
    public interface IManuallySave
    {
    }
}
