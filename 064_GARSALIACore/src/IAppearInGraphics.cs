namespace GARSALIA.Core
{
    /// <summary>
    /// A toy view model that is drawn in the graphics views. (marker interface)
    /// </summary>
    public interface IAppearInGraphics
    {
    }
}
