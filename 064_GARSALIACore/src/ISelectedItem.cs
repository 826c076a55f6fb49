namespace GARSALIA.Core
{
    /// <summary>
    /// An item that can be held in the selection. (marker interface)
    /// </summary>
    public interface ISelectedItem
    {
    }
}
