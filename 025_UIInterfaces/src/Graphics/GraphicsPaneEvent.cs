namespace UI.Interfaces.Graphics;

public enum GraphicsPaneEvent
{
    OnMouseOver,
    OnMouseLeave,
    RequestContextMenu,
    /// <summary>
    /// The pane is going away, so listeners should release what they hold on it.
    /// </summary>
    Dispose,
    /// <summary>
    /// Sent before the settings change so listeners can act on the old ones.
    /// </summary>
    GraphicSettingsWillChange,
    GraphicsPaneDisposed,
    MouseEnter,
    MouseLeave,
    RightClick,
    SettingChanged,
    UnitTestEvent
}
