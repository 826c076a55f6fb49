using UI.Interfaces.Settings;

namespace UI.Interfaces.Navigation;

/// <summary>
/// A property panel nested inside another panel, loaded with the items its host chooses.
/// </summary>
public interface ISubPanel : IPropertyPanel, IDisposable
{
}
