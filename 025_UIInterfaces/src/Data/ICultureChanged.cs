namespace UI.Interfaces.Data;

/// <summary>
///     Forces object to recompute any strings related to culture.
///     Intended to be called when a language change has occurred.
/// </summary>
public interface ICultureChanged
{
    /// <summary>
    /// Called after the language changes so any cached text is rebuilt.
    /// </summary>
    void OnCultureChanged();
}
