namespace GARSALIA.Core
{
    /// <summary>
    /// An instrument action that updates the instrument's own display. (marker interface)
    /// </summary>
    public interface IUiDisplayUpdate
    {
    }
}
