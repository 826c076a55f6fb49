using UI.Interfaces.UI;

namespace UI.Interfaces
{
    /// <summary>
    /// The About dialog (version, licence details, EULA, licence activation).
    /// </summary>
    public interface IAboutViewModel : IViewBoss
    {
    }
}
