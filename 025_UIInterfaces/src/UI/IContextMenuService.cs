namespace UI.Interfaces.UI;

public interface IContextMenuService
{
    /// <summary>
    /// Items are title and action pairs, added in the order given.
    /// </summary>
    Task AddMenuItems(params (string titleKey, Action actionForItem)[] items);

    /// <summary>
    /// These flags set menu behaviour for Alt key presses and for mouse capture.
    /// </summary>
    bool AltProof { get; set; }

    bool CaptureMouse { get; set; }

    /// <summary>
    /// Shows the context menu.
    /// </summary>
    /// <param name="previewKeyUp">A function to be called when a preview key up event is sent to the menu. This can
    /// be used to intercept and handle key presses that would otherwise be handled by the menu.</param>
    Task Show(Action<Key> previewKeyUp = null);

    int MenuItemsCount { get; }
}
