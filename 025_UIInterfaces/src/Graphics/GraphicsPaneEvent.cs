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
    RightClick,
    // The names the pane fires and its prompt step waits under.
    MouseEnter = OnMouseOver,
    MouseLeave = OnMouseLeave,
    SettingChanged = GraphicSettingsWillChange,
    UnitTestEvent = Dispose,
    GraphicsPaneDisposed = Dispose
}
