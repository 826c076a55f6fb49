/*
 * Pushes shortcut actions bound to a key and modifiers, and removes them by key, modifiers and the
 * preview and key-up flags. TryHandleShortcut tries a key event and returns a bool. Pushed
 * shortcuts repeat by default.
 */
namespace UI.Interfaces.UI;

public interface IKeyboardShortcutStack
{
    void Push(Action action, Key key, ModifierKeys modKeys = ModifierKeys.None, bool triggerOnPreview = false,
        bool triggerOnKeyUp = false, bool repeats = true);

    void Remove(Key primaryKey, ModifierKeys modifiers = ModifierKeys.None, bool isPreview = false, bool isKeyUp = false);

    bool TryHandleShortcut(Key key, ModifierKeys modifiers, bool isPreview, bool isKeyUp, bool isRepeat);
}
