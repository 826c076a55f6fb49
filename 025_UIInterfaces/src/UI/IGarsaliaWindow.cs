namespace UI.Interfaces.UI;

/// <summary>
///     Window that will be a main window that controls the program flows.
///     Most commonly for Desktop apps.
/// </summary>
public interface IGarsaliaWindow : IDisposable
{
    /// <summary>
    /// Shortcut stack that covers the whole window.
    /// </summary>
    IKeyboardShortcutStack WindowShortcuts { get; }
}
