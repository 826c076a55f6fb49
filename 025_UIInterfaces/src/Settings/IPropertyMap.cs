namespace UI.Interfaces.Settings;

/// <summary>
/// The main property panel, the one the facade holds.
/// </summary>
public interface IPropertyMap : IPropertyPanel, IDisposable
{
}
