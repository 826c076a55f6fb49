using UI.Interfaces.UI;

namespace UI.Injection
{
    /// <summary>
    /// Marks the About window, so that it can be found among the open windows.
    /// </summary>
    public interface IAboutView : IGarsaliaWindow
    {
    }
}
